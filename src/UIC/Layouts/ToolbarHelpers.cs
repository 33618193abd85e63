using System.Collections.Generic;
using UIC.UIElemetModels;
using UIC.UIElemetModels.TopButtons;
using Xamarin.Forms;

namespace UIC.Layouts
{
	/// <summary>The window's own minimize/close buttons (on windowed platforms) and the
	/// picture-in-picture button (on Android).</summary>
	public partial class WindowButtonsHelper
	{
		public TopButtonBase TopButtonWindowMinimization, TopButtonWindowClose, TopButtonAndroidPIP;

		/// <summary>The gap before the window buttons; none without them.</summary>
		public double CurrentHorizontalDivModelWidth => TopButtonWindowClose == null ? 0 : Dimentions.VerticalGroupsDiv;

		public void Create(List<TopButtonBase> buttons, UIElemetModelsViewCreator creator, IGroup parent, TopButtonsParams p, bool bOsd)
		{
			if (Device.RuntimePlatform == Device.WPF || Device.RuntimePlatform == Device.UWP)
			{
				buttons.Add(TopButtonWindowMinimization = new TopButtonBase(creator, parent, p, nameof(TopButtonWindowMinimization)));
				buttons.Add(TopButtonWindowClose = new TopButtonBase(creator, parent, p, nameof(TopButtonWindowClose)));
			}
			if (Device.RuntimePlatform == Device.Android && PlatformDepended.OsPictureInPicture != null)
				buttons.Add(TopButtonAndroidPIP = new TopButtonBase(creator, parent, p, nameof(TopButtonAndroidPIP)));
		}
	}

	/// <summary>The guide search box of a toolbar; no toolbar of this build creates one.</summary>
	public abstract class SearchEpgPanelHelper : ITopPanelItem
	{
		public abstract void Create(List<TopButtonBase> buttons, UIElemetModelsViewCreator creator, IGroup parent, TopButtonsParams p, object owner);
		public abstract void AddTopPanelItems(List<ITopPanelItem> items);
		public abstract bool ITopPanelItem_UpdateWidthPull(ref double width);
		public abstract void ApplyWidth(double width);
	}

	public static partial class ExpandedButtonPanelForLeftCaptionMenu
	{
		/// <summary>The side menu's buttons placed in the toolbar; none in this build.</summary>
		public static List<ITopPanelItem> g_TopExpandedItems = new List<ITopPanelItem>();
		static IGroup _Group;

		public static void InitLayout2(IGroup group)
		{
			_Group = group;
		}

		public static void DoneLayout()
		{
			_Group = null;
			g_TopExpandedItems.Clear();
		}
	}
}
