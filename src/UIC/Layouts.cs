using UIC.AppWindows;
using Xamarin.Forms;

namespace UIC.Layouts
{
	/// <summary>
	/// Lays out one window's panels. The platform part sizes the views; this base decides the
	/// layout mode from the orientation.
	/// </summary>
	public abstract class PanelsLayoutManager
	{
		public enum EPLMMode
		{
			Unknown,
			LandscapeLeftPanel,
			PortretLeftPanel,
			OsdMenu,
		}

		public AppWindow OwnerAppWindow;
		public VideoPanelsLayoutManagerBase VideoPanelsLayout;
		protected EPLMMode _PlmMode;
		protected bool bSkipLayoutChanges;
		protected bool _bIsResizeMode;

		public EPLMMode PlmMode => _PlmMode;
		public bool IsResizeMode => _bIsResizeMode;

		protected PanelsLayoutManager(AppWindow wnd)
		{
			OwnerAppWindow = wnd;
		}

		/// <summary>The window's root view; video windows are placed relative to it.</summary>
		public abstract View MainRootLayout { get; }

		public virtual bool IsMouseInMenuPanel()
		{
			return false;
		}

		public virtual void OnMainScreenResize()
		{
			UpdatePanelSizes(true, false);
		}

		public abstract void BeforeResizingEvents(double width, double height);

		/// <summary>After a rotation the layout mode follows the new orientation.</summary>
		public virtual void AfterRotate(double width, double height)
		{
			SetPlmMode2(OwnerAppWindow.DisplayState.IsPortrait ? EPLMMode.PortretLeftPanel : EPLMMode.LandscapeLeftPanel);
			UpdatePanelSizes(true, false);
		}

		protected abstract void UpdatePanelSizes(bool force, bool inResizeTime);

		protected virtual void SetPlmMode2(EPLMMode mode)
		{
			_PlmMode = mode;
		}

		public abstract void OnBeginResize(bool fromTouch);

		public abstract void OnEndResize();
	}

	/// <summary>Places the video panels of a window.</summary>
	public abstract class VideoPanelsLayoutManagerBase
	{
		public abstract void ResizeVideoPanels();

		public abstract void SetMainVideoPanelColor(Color c);

		/// <summary>Places a player's view; index 0 is the main video, above 0 picture-in-picture.</summary>
		public abstract void SetupVideoPanel(View v, int index, object panel);

		public abstract void SetVideoPanelIndex(View v, int index, object panel);

		public abstract void RemoveVideoPanel(View v);
	}

	public static partial class ExpandedButtonPanelForLeftCaptionMenu
	{
		/// <summary>The toolbar height measured last; the right description frame starts below it.</summary>
		public static double g_LastToolbarHeight;
	}
}

namespace UIC.UIManager
{
	public static class UIManager
	{
		/// <summary>Tells the playback panels that the main layout was resized.</summary>
		public class PlaybackPanelManager
		{
			public static PlaybackPanelManager _m = new PlaybackPanelManager();

			public event System.Action ResizeMainLayout;

			public void OnResizeMainLayout()
			{
				ResizeMainLayout?.Invoke();
			}
		}
	}
}
