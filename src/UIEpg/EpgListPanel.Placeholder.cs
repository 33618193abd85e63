using PriroRel.VideoPanels;
using UIC;
using UIC.AppWindows;
using UIC.UIElemetModels;
using Xamarin.Forms;

namespace PriroRel.UIEpg
{
	/// <summary>Stands for the guide list panel until UIEpg/EpgListPanel.cs compiles.</summary>
	public partial class EpgListPanel : BaseVideoPanel, ICreateView
	{
		public EpgListPanel(AppWindow wnd) : base(wnd)
		{
		}

		public View CreateView(MyBundle state) => new ContentView { StyleId = nameof(EpgListPanel) };
	}
}
