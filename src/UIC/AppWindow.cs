using System;
using UIC.Helpers;
using UIC.Layouts;
using UIC.OSD;

namespace UIC.AppWindows
{
	public enum EAppWnd
	{
		MainWnd,
	}

	/// <summary>
	/// One window of the program: its display state, panel layout, side video panel manager and OSD.
	/// The platform part (AppWindowForms) creates the views and reports sizes here.
	/// </summary>
	public abstract partial class AppWindow
	{
		/// <summary>The program's main window.</summary>
		public static AppWindow MainWindow;
		public EAppWnd ID = EAppWnd.MainWnd;
		public DisplayState DisplayState = new DisplayState();
		public PanelsLayoutManager PanelsLayout;
		public VideoPanelManager VideoPanelManager;
		public OSDManager OSD;
		public LeftMenuPanelCaptionModel LeftMenuPanelCaptionModel;
		public IPlatformDependedMouseApi PlatformDependedMouseApi;

		bool _bSized;

		/// <summary>The window got a new size: the layout is resized, and rotated when the
		/// orientation changed (the first size counts as a rotation).</summary>
		public void OnWindowSize(double width, double height)
		{
			bool wasPortrait = DisplayState.IsPortrait;
			PanelsLayout.BeforeResizingEvents(width, height);
			if (!_bSized || wasPortrait != DisplayState.IsPortrait)
				PanelsLayout.AfterRotate(width, height);
			_bSized = true;
		}

		/// <summary>A key from the platform: the OSD panel takes it first.</summary>
		public virtual bool OnKeyPress(UICKeyEventArgs args)
		{
			bool processByGui = true;
			return OSD != null && (OSD.OnKeypress(args, ref processByGui) || OSD.OnKeypressChannelInfo(args));
		}
	}

	public interface IPlatformDependedMouseApi
	{
		/// <summary>The mouse position relative to the view, as {x, y}.</summary>
		double[] GetMousePosition(Xamarin.Forms.View relativeTo);
	}

	/// <summary>The caption model over the side menu; it follows resizing by touch or mouse.</summary>
	public class LeftMenuPanelCaptionModel
	{
		public bool bInResize { get; private set; }
		public bool bResizeFromTouch { get; private set; }

		public void OnResizeBegin(bool fromTouch)
		{
			bInResize = true;
			bResizeFromTouch = fromTouch;
		}

		public void OnResizeEnd()
		{
			bInResize = false;
		}
	}
}
