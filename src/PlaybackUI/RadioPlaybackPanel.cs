/*
 * A base player panel that holds a graph ID and a place index, and does nothing in most of its
 * hooks. Create calls PreCreate, which subscribes to the main layout's resize event and to the
 * window's orientation change. Destroy sets the destroying flag and unsubscribes both, so each
 * Create needs a matching Destroy. Subclasses override the virtual hooks and surface callbacks;
 * here the surface request returns null and IsTV is false.
 */
using BaseEngine;
using Xamarin.Forms;

namespace PriroRel.PlaybackUI
{
	/// <summary>
	/// A player's panel in the main window: it keeps the graph it plays and its place (index 0 the
	/// main video, above 0 picture-in-picture); a radio graph has no surface, TvPlaybackPanel adds one.
	/// </summary>
	class RadioPlaybackPanel : IVideoPanelOfPlayer
	{
		public UIC.AppWindows.AppWindow OwnerAppWindow;
		protected GraphID _GraphID;
		protected int _Index;
		/// <summary>
		/// Set by Destroy and never cleared here, so a subclass can tell that the panel is being
		/// torn down.
		/// </summary>
		protected bool m_bDestroing;

		internal RadioPlaybackPanel(UIC.AppWindows.AppWindow o)
		{
			OwnerAppWindow = o;
		}

		/// <summary>Takes the graph and place, and follows the main layout's resizes and rotations.</summary>
		protected void PreCreate(GraphID graphID, int index)
		{
			_GraphID = graphID;
			_Index = index;
			// The handlers are virtual, so a subclass's overrides run on resize and rotation;
			// calling PreCreate twice without Destroy subscribes twice.
			UIC.UIManager.UIManager.PlaybackPanelManager._m.ResizeMainLayout += OnResizeMainLayout;
			OwnerAppWindow.DisplayState.OnChangeOrientation += OnRotate;
		}

		public virtual void Create(GraphID graphID, int index)
		{
			PreCreate(graphID, index);
		}

		public virtual void Destroy()
		{
			m_bDestroing = true;
			// Removes the same handlers PreCreate added; without this the manager's event would
			// keep calling the panel after it is destroyed.
			UIC.UIManager.UIManager.PlaybackPanelManager._m.ResizeMainLayout -= OnResizeMainLayout;
			OwnerAppWindow.DisplayState.OnChangeOrientation -= OnRotate;
		}

		public virtual bool IsTV() { return false; }
		public virtual void OnResizeMainLayout() { }
		public virtual void OnUpdateInPlaceOfCreate() { }
		public virtual bool TryPipWindowClick(double X, double Y, bool LongClick) { return false; }
		public virtual void OnSuspend() { }
		public virtual bool OnResume() { return false; }
		public virtual void OnRotate() { }
		public virtual void UpdatePipstate(bool fullscreen) { }
		public virtual void ResetOfSurface() { }
		protected virtual void RemoveVideoPanel() { }

		/// <summary>
		/// Moves the panel to another place, e.g. from picture-in-picture index 1 to the main index
		/// 0; nothing is laid out again here.
		/// </summary>
		public virtual void SetIndex2(int index)
		{
			_Index = index;
		}

		/// <summary>
		/// Only replaces the stored ID; the subscriptions stay as they are.
		/// </summary>
		public virtual void SetGraphID(GraphID grID)
		{
			_GraphID = grID;
		}

		public virtual void IVideoPanelOfPlayer_RequestRecreateOfSurface() { }
		/// <summary>
		/// Null, since a radio panel has no surface to send.
		/// </summary>
		public virtual MySurfaceWrapper IVideoPanelOfPlayer_RequestResendOfSurface() { return null; }
		public virtual void IVideoPanelOfPlayer_OnPlayerEngineConnect_AddView(object formsView, IMyLayoutInterface api) { }
		public virtual void IVideoPanelOfPlayer_OnPlayerEngineDisconnect_RemoveView(object formsView) { }
		public virtual void IVideoPanelOfPlayer_OnPlayerEngineConnect(EVideoPanelOfPlayerType type, IMySurfaceEvents receiver) { }
		public virtual void IVideoPanelOfPlayer_OnPlayerEngineDisconnect() { }
		public virtual void IBaseVideoWindow_NotEngineModes_OnSetChannel(GraphID graphID, BaseTypes.Channel ch) { }

		/// <summary>
		/// Column and row default to 0, the top-left cell.
		/// </summary>
		protected static void GridAdd(Grid grid, View v, int column = 0, int row = 0)
		{
			FrameworkConverter.FrameworkConverter.GridAdd(grid, v, column, row);
		}
	}
}
