using System;

namespace UIC.AppWindows
{
	public static partial class LeftPanelMode
	{
		public static bool IsNone(ELeftPanelMode mode)
		{
			return mode == ELeftPanelMode.None;
		}
	}

	/// <summary>The side menu's mode, and who follows it.</summary>
	public partial class LeftMenuPanelManager
	{
		public ELeftPanelMode LeftPanelMode { get; private set; } = ELeftPanelMode.None;
		public event Action<ELeftPanelMode> OnChangeMenuMode;
	}

	/// <summary>The channel description panel on the far side of the video.</summary>
	public partial class ChRightDescriptionPanelManager
	{
		/// <summary>Raised when it is shown or hidden; the argument is true when hidden by Back.</summary>
		public event Action<bool> OnVisibleChanged;
	}

	/// <summary>What a tap on the video does.</summary>
	public partial class VideoTapMode
	{
		/// <summary>A second tap opens the channel list, so the OSD needs no back button.</summary>
		public bool bOpenChannelListBySecondTap;
	}

	public abstract partial class AppWindow
	{
		public LeftMenuPanelManager LeftMenuPanelManager = new LeftMenuPanelManager();
		public ChRightDescriptionPanelManager ChRightDescriptionPanelManager = new ChRightDescriptionPanelManager();
		public VideoTapMode VideoTapMode = new VideoTapMode();

		public ELeftPanelMode IUIMainApi_GetMenuMode()
		{
			return LeftMenuPanelManager.LeftPanelMode;
		}

		public EVideoPanelMode IUIMainApi_VideoPanel_GetMode()
		{
			return VideoPanelManager == null ? EVideoPanelMode.None : VideoPanelManager.VideoPanelMode;
		}
	}
}

namespace UIC
{
	public partial class DisplayState
	{
		/// <summary>A phone or tablet held upright.</summary>
		public bool IsMobilePortraitMode => IsPortrait && PlatformDepended.MobileFullscreenMode.IsFullscreen();
	}
}
