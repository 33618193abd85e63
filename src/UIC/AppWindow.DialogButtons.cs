using UIC.LeftMenuPages;

namespace UIC.AppWindows
{
	/// <summary>What asked for a back.</summary>
	public enum EBackType
	{
		Standard,
	}

	/// <summary>Commands sent to the window by name.</summary>
	public enum EUICSimpleCommands
	{
		RightOptionsQuitForRCZero,
		/// <summary>Focus to the side menu's tabs.</summary>
		UP_TAB,
		EPG_UPDATE,
		EPG_SEARCH,
		EPG_PLAY_CHANNEL,
		/// <summary>The guide's marker goes to the event running now.</summary>
		EPG_MARKER,
	}

	public abstract partial class AppWindow
	{
		/// <summary>The back button of the window's caption; null while the caption shows none.</summary>
		public WindowBackButton BackButton;

		/// <summary>The standard back: the side panel beside the video closes.</summary>
		public void IUIMainApi_Back(EBackType bt, EMenuPanelDialogButton button)
		{
			if (VideoPanelManager != null && VideoPanelManager.VideoPanelMode != EVideoPanelMode.None)
				VideoPanelManager.SetMode(EVideoPanelMode.None);
		}

		/// <summary>False when the window has nothing to run the command on.</summary>
		public bool IUIMainApi_SendSimpleCommand(EUICSimpleCommands cmd)
		{
			if (cmd == EUICSimpleCommands.RightOptionsQuitForRCZero && VideoPanelManager != null && VideoPanelManager.VideoPanelMode == EVideoPanelMode.Options)
			{
				VideoPanelManager.SetMode(EVideoPanelMode.None);
				return true;
			}
			return false;
		}
	}

	/// <summary>The back button of a window's caption.</summary>
	public class WindowBackButton
	{
		public Xamarin.Forms.View View;

		public void FocusToBackButton()
		{
			View.Focus();
		}
	}
}
