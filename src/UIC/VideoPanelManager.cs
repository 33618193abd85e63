using UIC.AppWindows;
using UIC.UIElemetModels;

namespace UIC.AppWindows
{
	/// <summary>What the area beside (or over) the video shows.</summary>
	public enum EVideoPanelMode
	{
		None,
		PopUp,
		FullOSD,
		Linear,
		LiveWhite,
		LiveTransparent,
		TeleText,
		Epg,
		ChRelations,
		ChRelationsEdit,
		SchTaskList,
		SchTaskEdit,
		RadioListPanel,
		RadioMiniPanel,
		TVMiniPanel,
		Options,
		ExtWidthAdditionPanel,
	}

	/// <summary>Parameters a side panel or menu page is opened with.</summary>
	public class MenuPanelInitParams
	{
		public EMenuMode _MenuMode;
		public CPC.Engines.SetChannelParams _SetChannelParams;

		public MenuPanelInitParams()
		{
		}

		public MenuPanelInitParams(EMenuMode mode)
		{
			_MenuMode = mode;
		}
	}
}

namespace UIC.UIElemetModels
{
	/// <summary>Saved state a screen is rebuilt from.</summary>
	public class MyBundle
	{
	}
}

namespace UIC
{
	/// <summary>A side video panel: its view lives in the main window's OSD parent panel.</summary>
	public abstract partial class BaseVideoPanel
	{
		public AppWindow OwnerAppWindow;

		protected BaseVideoPanel(AppWindow wnd)
		{
			OwnerAppWindow = wnd;
		}

		/// <summary>Called once the panel's view is in place.</summary>
		public virtual void AfterCreatePanel()
		{
		}

		/// <summary>False when the panel leaves Back to the window.</summary>
		public virtual bool OnBackPressed(EBackType bt, bool isHardwareKey)
		{
			return false;
		}

		public virtual bool OnMenuButton(bool fromBindedKey)
		{
			return false;
		}

		public virtual bool SendSimpleCommand(EUICSimpleCommands cmd)
		{
			return false;
		}

		public virtual void OnBeforeDestroyView()
		{
		}

		public virtual void OnAfterDestoryView()
		{
		}
	}

	/// <summary>Keeps the side video panel of a window and switches it by mode.</summary>
	public abstract partial class VideoPanelManager
	{
		public AppWindow OwnerAppWindow;
		public EVideoPanelMode VideoPanelMode { get; private set; }
		protected BaseVideoPanel _VideoPanel;
		protected MyBundle _InstanceState;

		protected VideoPanelManager(AppWindow wnd)
		{
			OwnerAppWindow = wnd;
		}

		public BaseVideoPanel VideoPanel => _VideoPanel;

		/// <summary>Sets the mode and puts the panel for it in place of the old one.</summary>
		public void SetMode(EVideoPanelMode mode, MenuPanelInitParams imps = null)
		{
			VideoPanelMode = mode;
			CreateAndSetPanel(mode, imps);
		}

		/// <summary>Opens the mode's panel, or closes it (None) when that mode is shown.</summary>
		public void ToggleMode(EVideoPanelMode mode)
		{
			SetMode(VideoPanelMode == mode ? EVideoPanelMode.None : mode);
		}

		protected abstract void CreateAndSetPanel(EVideoPanelMode mode, MenuPanelInitParams imps);
	}
}
