using UIC;
using UIC.AppWindows;

namespace PriroRel.VideoPanels
{
	/// <summary>The radio side panel. Its screen is not in this code: only what the layout calls.</summary>
	public partial class RadioContentPanel : BaseVideoPanel
	{
		/// <summary>The layout that radio panels tell their minimum height on top.</summary>
		public interface IRadioLayoutOwnerApi
		{
			void OnRadioOnTopMinHeightChange(double h);
		}

		public static IRadioLayoutOwnerApi RadioLayoutOwnerApi;

		public RadioContentPanel(AppWindow wnd) : base(wnd)
		{
		}
	}

	/// <summary>The radio buttons panel; not in this code.</summary>
	public class ButtonsPanelForRadio
	{
	}
}

namespace PriroRel.ChannelsRelations { }
namespace PriroRel.UIScheduler { }
namespace PriroRel.MainForm.LeftMenu { }
