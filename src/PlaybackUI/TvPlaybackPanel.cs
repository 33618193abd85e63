/*
 * Shows a TV graph's video in a panel of the app window, either as the main picture (index 0) or
 * as a framed picture-in-picture. Create builds a grid with these layers: the video host, a black
 * cover from HidePrevChannelPictureManager, subtitles and an optional record icon. It registers
 * the panel with the layout and the engine and subscribes to render and video-size events, which
 * Destroy later removes. When the player engine connects, a native or VLC surface view is created
 * or reused, and its API arrives through the after-create callback. Size, rotation, ratio, zoom
 * and video-size changes all end in ManualUpdateLayout, which computes a pixel rectangle for the
 * surface and aligns the subtitles to it.
 */
using System;
using System.Collections.Generic;
using FrameworkConverter;
using PriroRel.FtvAppWindows;
using PriroRel.MainForm;
using PriroRel.MyViews;
using Xamarin.Forms;

namespace PriroRel.PlaybackUI
{
	class TvPlaybackPanel : RadioPlaybackPanel, CPC.Engines.IVideoWindow, CPC.Engines.MultiChannel.IBaseVideoWindow
	{

		private const bool bWinUi3ModeWithSizeFromWindow = false;
		private bool _bForceResizeForWinUI3Mode=false;

		/// <summary>
		/// Set only when multi-channel mode is on; it wraps _RootLayout so that a
		/// picture-in-picture panel gets a border and tap handling.
		/// </summary>
		FrameworkConverter.FrameBorder _Frame = null;
		Grid _RootLayout;
		/// <summary>
		/// Inner grid that holds only the current video view, so the view can be swapped without
		/// touching the overlays stacked in _RootLayout.
		/// </summary>
		Grid _PlaybackViewPlace;
		INativeSurfaceView _SurfaceView2 = null;
		bool _bVlcMode = false;
		View _VideoView = null;
		BaseEngine.IMyLayoutInterface _SurfaceAPI = null;
		HidePrevChannelPictureManager _HidePrevChannelPictureManager = null;
		StackLayout _RecordIndLayout;
		/// <summary>
		/// Last channel ID seen by IBaseVideoWindow_NotEngineModes_OnSetChannel; it is used to skip
		/// repeated notifications for the same channel.
		/// </summary>
		BaseTypes.ChannelID _LastChannelID;

		/// <summary>
		/// Zoom factor, where 1f means 100 percent; it is set from the channel or by
		/// IVideoWindow_SetZoom and is read by ManualUpdateLayout.
		/// </summary>
		float _ChannelZoom = 1f;
		SubtitlesPanelOverVideo _SubtitlesPanel;
		CPC.Helpers.CurrentRatioStorage _CurrentRatioXY;
		/// <summary>
		/// Video size reported by OnVideoSize; a width of 0 makes ManualUpdateLayout shrink the
		/// surface to 1x1.
		/// </summary>
		int _VideoWidth;
		int _VideoHeight;
		/// <summary>
		/// Becomes true on the first size change, when the context menu and the subtitle size are
		/// set up once.
		/// </summary>
		bool _Inited = false;
		bool _Suspended = false;
		/// <summary>
		/// Receiver from the last engine connect; a different receiver on the next connect forces a
		/// new surface.
		/// </summary>
		BaseEngine.IMySurfaceEvents _LastMySurfaceEvents = null;

		/// <summary>
		/// The view handed to the panels layout: the frame when one exists, otherwise the bare root
		/// grid.
		/// </summary>
		View RealRootView { get { return (View)_Frame ?? _RootLayout; } }

		/// <summary>
		/// Cleared on each create and engine connect and set once ManualUpdateLayout gets a real
		/// size and an API; while false, the main panel still responds to OnResizeMainLayout.
		/// </summary>
		bool _bSizeInited=false;

		internal TvPlaybackPanel(UIC.AppWindows.AppWindow o) : base(o)
		{
			_RootLayout = new DefaultFrameworkGrid("TvPlaybackPanel");

			_PlaybackViewPlace = new DefaultFrameworkGrid("pv");
			_RecordIndLayout = new StackLayout() { InputTransparent=false };

			_ChannelZoom = 1f;
			_CurrentRatioXY = new CPC.Helpers.CurrentRatioStorage();
        }

		/// <summary>
		/// Panel 0 becomes the global video window. Children added to the one-cell grid stack in
		/// insertion order, so the black cover sits above the video and the subtitles sit above
		/// both.
		/// </summary>
		public override void Create(BaseEngine.GraphID graphID, int index)
        {
			PreCreate(graphID, index);
			_bSizeInited = false;

			if (index == 0)
			{
				CPC.Engines.Main.g_IVideoWindow = this;
			}

			_RootLayout.ColumnDefinitions.Add(new ColumnDefinition {  Width = GridLength.Star });
			_RootLayout.RowDefinitions.Add(new RowDefinition {Height = GridLength.Star });

			if (CPC.Customization.GlobalCPC.bSupportMultiChannel2)
			{
				// Init _Frame
				_Frame = new FrameworkConverter.FrameBorder() { VerticalOptions = LayoutOptions.FillAndExpand };
				SetupFrameBorder();

				_RootLayout.VerticalOptions = LayoutOptions.FillAndExpand;
				_RootLayout.HorizontalOptions = LayoutOptions.FillAndExpand;

				_Frame.Content = _RootLayout;
				// Tapping the frame makes this panel's graph the selected one.
				_Frame.GestureRecognizers.Add(new TapGestureRecognizer() { Command = new Command(SelectGraph) });
			}

			if (!CPC.Customization.GlobalUI.bTransparentUiBackground)
			{
				_RootLayout.BackgroundColor = ProgSharedRes.MyColors.Black;
			}

			{
				GridAdd(_RootLayout, _PlaybackViewPlace, 0, 0);
			}


			{
				View BlackRect;
				_HidePrevChannelPictureManager = new HidePrevChannelPictureManager(out BlackRect);
					GridAdd(_RootLayout, BlackRect, 0, 0);
			}
			_SubtitlesPanel = new SubtitlesPanelOverVideo(out View sv, _GraphID);
			if (sv != null)
			{
				sv.VerticalOptions = LayoutOptions.FillAndExpand;
				sv.HorizontalOptions = LayoutOptions.FillAndExpand;
				GridAdd(_RootLayout, sv, 0, 0);
			}

			// Registration must come before the SizeChanged hookup and engine binding, because
			// layout callbacks use the panel's index and place.
			OwnerAppWindow.PanelsLayout.VideoPanelsLayout.SetupVideoPanel(RealRootView, _Index, this);
			RealRootView.SizeChanged += RealRootView_SizeChanged;

			InitEvents();

			CPC.Engines.Main.Engine_SetVideoPanelOfPlayer(_GraphID, this);

			UpdateRecordInd();
        }
		/// <summary>
		/// Ignores the given size and re-lays out from the root grid's current size.
		/// </summary>
		void WinUI3Resize(double width, double height)
		{
			ManualUpdateLayout(false);
		}

		public override bool IsTV()
		{
			return true;
		}

		/// <summary>
		/// The main panel only re-lays out while its size is not yet initialized;
		/// picture-in-picture panels always follow main layout changes.
		/// </summary>
		public override void OnResizeMainLayout()
		{
			if (_Index != 0 || !_bSizeInited)
			{
				ManualUpdateLayout(false);
			}
		}

		public override void OnUpdateInPlaceOfCreate()
		{
			CPC.Engines.Main.Engine_SetVideoPanelOfPlayer(_GraphID, this);
		}

		/// <summary>
		/// Hit-tests a tap given in main-window coordinates against this picture-in-picture frame.
		/// Returns false for the main panel or a frameless one. A short tap selects the graph on
		/// the UI thread; a long press opens the stop menu only when no context menu is available.
		/// </summary>
		public override bool TryPipWindowClick(double X, double Y, bool LongClick)
		{
			if (_Index == 0)
			{
				return false;
			}

			if (_Frame == null)
			{
				return false;
			}

			Point p = GetLocationOnMainTvWindow();

			// The point must lie inside the frame rectangle; for example, a frame at (100,50)
			// sized 200x120 accepts X from 100 to 300 and Y from 50 to 170.
			if (p.X > X || p.Y > Y)
			{
				return false;
			}
			if (p.X + _Frame.Width < X || p.Y + _Frame.Height < Y)
			{
				return false;
			}

			if (LongClick)
			{
                if (!CPC.Customization.GlobalUI.bPossibleContextMenu)
                    OnLongPress();
			}
			else
			{
				CPC.PlatformDepended.Sync.UIRunAsync(() => SelectGraph());
			}
			return true;
		}

		void SelectGraph()
		{
			CPC.Engines.ProgEngine.IEnginePlatformApi.g_EnginePlatformApi.EnAPI_Graph_Select(_GraphID);
		}

		/// <summary>
		/// One-item menu: picking index 0, "Stop", closes this panel's graph, and cancelling does
		/// nothing.
		/// </summary>
		void OnLongPress()
		{
			List<string> items = new List<string>();
			items.Add(CPC.Loc.g.GetString("Stop"));
			UIC.PlatformDepended.PlatformDialogs.ShowCustomListDlg(items, -1, "", (index) =>
			{
				if (index == 0)
				{
					CPC.Engines.ProgEngine.IEnginePlatformApi.g_EnginePlatformApi.EnAPI_Graph_Close(_GraphID);
				}
			}, false);
		}

		/// <summary>
		/// The first size change also installs the video context menu and gives subtitles their
		/// initial size; every change re-lays out the surface.
		/// </summary>
		void RealRootView_SizeChanged(object sender, EventArgs e)
		{
			if (CPC.Engines.Log.g_EngineLog.IsLogEnabled)
				CPC.Engines.Log.WriteLine(string.Format("sur: {0}back rect layoutChange {1},{2}", _Index, ((View)sender).Width, ((View)sender).Height));
			
			if (!_Inited)
			{
				_Inited = true;
				PriroRel.Code.FtvPopupMenus.SetVideoContextMenu(_RootLayout, _GraphID, OwnerAppWindow);
				_SubtitlesPanel.OnInitSize(_RootLayout.Width, _RootLayout.Height);
			}

			{
				ManualUpdateLayout(false);
			}
		}

		/// <summary>
		/// Event handlers are removed first so that engine callbacks stop before the overlays and
		/// views are torn down.
		/// </summary>
		public override void Destroy()
        {
			base.Destroy();
			DoneEvents();

			PriroRel.Code.FtvPopupMenus.ResetVideoContextMenu(_RootLayout);

			if (CPC.Engines.Main.g_IVideoWindow == this)
				CPC.Engines.Main.g_IVideoWindow = null;

			if (_HidePrevChannelPictureManager != null)
			{
				_HidePrevChannelPictureManager.Destroy();
			}
			if (_SubtitlesPanel != null)
			{
				_SubtitlesPanel.OnDestroy();
			}

			if (_RootLayout != null)
			{
				// Only the main panel detaches itself from the current graph's player.
				if (_Index == 0)
				{
					CPC.Engines.Main.Engine_SetVideoPanelOfPlayer(BaseEngine.GraphID.Current(), null);
				}

				var pl = OwnerAppWindow.PanelsLayout.VideoPanelsLayout;
				pl.RemoveVideoPanel(RealRootView);
			}
			// With the root cleared, ManualUpdateLayout and the surface request handlers turn into
			// no-ops.
			_RootLayout = null;
			_SurfaceView2 = null;
			this._VideoView = null;
		}

		/// <summary>
		/// Tells the surface receiver its source is gone and unbinds this panel from the player;
		/// OnResume rebinds it only after a suspend.
		/// </summary>
		public override void OnSuspend()
		{
			if (_SurfaceAPI != null)
			{
				BaseEngine.IMySurfaceEvents mse = _SurfaceAPI.GetMySurfaceEventsReceiver();
				if (mse != null)
				{
					mse.ISourceEvents_Destroy();
				}
			}
			CPC.Engines.Main.Engine_SetVideoPanelOfPlayer(_GraphID, null);
			_Suspended = true;
		}

		public override bool OnResume()
		{
			if (!_Suspended)
				return false;

			_Suspended = false;

			CPC.Engines.Main.Engine_SetVideoPanelOfPlayer(_GraphID, this);
			return true;
		}

		public override void OnRotate()
		{
			ManualUpdateLayout(true);
		}

		#region IVideoWindow implementation
		/// <summary>
		/// Each IVideoWindow setter stores the new value and then re-lays out at once.
		/// </summary>
		public void IVideoWindow_SetRatioManual(BaseTypes.Ratio ratio)
		{
			_CurrentRatioXY.SetFromERatio2(ratio, CPC.Helpers.CurrentRatioStorage.ERatioSource.Manual);
			ManualUpdateLayout(false);
		}

		public void IVideoWindow_LetterBox(BaseTypes.ELetterBox lb)
		{
			_CurrentRatioXY.SetChannelLetterBox(lb);
			ManualUpdateLayout(false);
		}

		public BaseTypes.Ratio IVideoWindow_GetRatio()
		{
			return _CurrentRatioXY.Ratio;
		}

		public void IVideoWindow_SetZoom(int percent)
		{
			SetZoomValue(percent);
			ManualUpdateLayout(false);
		}

		private void SetZoomValue(int percent)
		{
			// Zoom is stored as a factor: 150 percent becomes 1.5f. Reading it back rounds to the
			// nearest integer percent.
			_ChannelZoom = percent / 100f;
		}

		public int IVideoWindow_GetZoom()
		{
			return (int)Math.Round(_ChannelZoom * 100f);
		}
		#endregion

		/// <summary>
		/// Must be paired with DoneEvents, which Destroy calls, so that the backend stops calling a
		/// destroyed panel.
		/// </summary>
		public void InitEvents()
		{
			CPC.Engines.ProgEngine.EnginePlatformApiCPCImp.g_DefaultEnginePlatformApi._BackApi.InitRender_AddEvent(AsyncThread_InitPlayer);
			CPC.Engines.ProgEngine.EnginePlatformApiCPCImp.g_DefaultEnginePlatformApi._BackApi.VideoSizeChanged_AddEvent(OnVideoSize);
		}
		public virtual void DoneEvents()
		{
			CPC.Engines.ProgEngine.EnginePlatformApiCPCImp.g_DefaultEnginePlatformApi._BackApi.VideoSizeChanged_RemoveEvent(OnVideoSize);
			CPC.Engines.ProgEngine.EnginePlatformApiCPCImp.g_DefaultEnginePlatformApi._BackApi.InitRender_RemoveEvent(AsyncThread_InitPlayer);
		}

		/// <summary>
		/// Called on a backend thread. It accepts events for media players, for the current graph
		/// or for this panel's graph. The destroy state is checked again on the UI thread because
		/// it may change before the queued action runs.
		/// </summary>
		public void AsyncThread_InitPlayer(BaseEngine.GraphID graphID)
		{
			if (!graphID.IsMediaPlayer && !graphID.IsCurrent && !graphID.Equals(_GraphID))
			{
				return;
			}

			if (m_bDestroing || _HidePrevChannelPictureManager == null)
				return;

			CPC.PlatformDepended.Sync.UIRunAsync(() =>
			{
				if (!m_bDestroing && _HidePrevChannelPictureManager != null)
				{
					if (_VideoView != null)
					{
						_HidePrevChannelPictureManager.OnInitPlayer();
					}
				}
			});
		}

		/// <summary>
		/// Asks the native surface to recreate itself in place, if one exists and the panel is
		/// alive.
		/// </summary>
		public override void IVideoPanelOfPlayer_RequestRecreateOfSurface()
        {
			if (_RootLayout == null || m_bDestroing )
				return;

			if (_SurfaceView2 != null)
            {
				CPC.Engines.Log.WriteLine("sur: RequestRecreateOfSurface");

				_SurfaceView2.SoftRecreate();

				CPC.Engines.Log.WriteLine("sur: RequestRecreateOfSurface end");
			}

		}

		/// <summary>
		/// Returns null when there is no live surface to resend.
		/// </summary>
		public override BaseEngine.MySurfaceWrapper IVideoPanelOfPlayer_RequestResendOfSurface()
        {
			if (_RootLayout == null || m_bDestroing || _SurfaceView2 == null)
				return null;

			CPC.Engines.Log.WriteLine("sur: RequestResendOfSurface");
			return _SurfaceView2.ResendOfSurface();
		}

		/// <summary>
		/// Puts an engine-supplied view in place of any previous one and keeps the layout API that
		/// came with it.
		/// </summary>
		public override void IVideoPanelOfPlayer_OnPlayerEngineConnect_AddView(object formsView, BaseEngine.IMyLayoutInterface api)
        {
			if (!m_bDestroing && _RootLayout != null)
            {
                if (_VideoView != null)
                {
					_PlaybackViewPlace.Children.Remove(_VideoView);
                }
                _VideoView = (View)formsView;
				_SurfaceAPI = api;

                GridAdd(_PlaybackViewPlace, _VideoView, 0, 0);

				if (CPC.Customization.GlobalCPC.ScreenShortMode != CPC.Customization.GlobalCPC.EScreenShotMode.None)
					AddScreenShort();
            }
        }

		/// <summary>
		/// Removes the view only if it is the one currently shown, so that a stale disconnect does
		/// not drop a newer view.
		/// </summary>
		public override void IVideoPanelOfPlayer_OnPlayerEngineDisconnect_RemoveView(object formsView)
		{
			if (!m_bDestroing && _RootLayout != null)
			{
				if ((View)formsView == _VideoView)
				{
					_PlaybackViewPlace.Children.Remove(_VideoView);
					_VideoView = null;
				}
			}
		}

		/// <summary>
		/// Decides whether the existing surface can be kept. On OpenGL or Windows, the default type
		/// becomes the WPF OpenGL view. The old surface is dropped when there is no receiver, when
		/// the receiver wants a new surface every time, when the receiver changed or when the
		/// surface type differs.
		/// </summary>
		public override void IVideoPanelOfPlayer_OnPlayerEngineConnect(BaseEngine.EVideoPanelOfPlayerType type, BaseEngine.IMySurfaceEvents receiver)
		{
			if (_RootLayout == null || m_bDestroing)
				return;

			_bSizeInited = false;
			if (type == BaseEngine.EVideoPanelOfPlayerType.Default)
			{
				if (UIC.OptionsElements.VideoOptionsManager.bUseOpenGl || CPC.Customization.GlobalCPC.CpcPlatform == CPC.Customization.GlobalCPC.EPlatform.Win)
				{
					type = BaseEngine.EVideoPanelOfPlayerType.WpfOpenglView;
				}
			}

			if (_SurfaceView2 != null && _SurfaceAPI != null)
			{
				// Для внешних плееров каждый раз нужно возвращать новый SurfaceView для того, чтобы выбранный графа показывался запускался на в главном окне
				if (receiver == null || receiver.ISourceEvents_IsRecreateSurfaceEveryTime() || _LastMySurfaceEvents != receiver || _SurfaceAPI.GetSurfaceType() != type)
				{
					CPC.Engines.Log.WriteLine("sur: destroy on connect engine");
					{
						DestroyOldSurface();
					}
				}
			}

			_LastMySurfaceEvents = receiver;

			CreateNewSurface(type);
		}

		/// <summary>
		/// BeforeDestroy runs before the view leaves the tree. Clearing _VideoView makes
		/// CreateNewSurface build a fresh one instead of reusing it.
		/// </summary>
		private void DestroyOldSurface()
		{
			if (_SurfaceAPI != null)
			{
				_SurfaceAPI.BeforeDestroy();
			}

			if (_VideoView != null)
			{
				_PlaybackViewPlace.Children.Remove(_VideoView);
				_SurfaceView2.DestoryOldSurface(false);
				_VideoView = null;
			}

			_SurfaceView2 = null;
		}

		/// <summary>
		/// Reuses the current view when the API exists and the view is still in the host grid, only
		/// rebinding the receiver. Otherwise it creates a VLC view or a native view and records
		/// which one in _bVlcMode.
		/// </summary>
		private void CreateNewSurface(BaseEngine.EVideoPanelOfPlayerType type)
		{
			if (_SurfaceAPI != null)
			{
				if (_VideoView != null)
				{
					if (_PlaybackViewPlace.Children.IndexOf(_VideoView) >= 0)
					{
						_SurfaceAPI.SetMySurfaceEventsReceiver(_LastMySurfaceEvents);
						return;
					}
				}
			}

			{
				if (type == BaseEngine.EVideoPanelOfPlayerType.AndroidVlcView)
				{
					_VideoView = new PlaybackEngines.LibVLCVideoView();
					_SurfaceView2 = _VideoView as PriroRel.MyViews.INativeSurfaceView;
					_bVlcMode = true;
				}
				else
				{
					_VideoView = new NativeSurfaceView();
					_SurfaceView2 = _VideoView as PriroRel.MyViews.INativeSurfaceView;
					_bVlcMode = false;
				}
			}

			// The API becomes available only after the native surface exists, so
			// DoAfterCreateSurface fetches it then and triggers the first layout.
			_SurfaceView2.SetAfterCreateSurface(DoAfterCreateSurface);

			// A 1x1 minimum keeps the view from collapsing to zero before the engine sizes it.
			_VideoView.MinimumHeightRequest = 1;
			_VideoView.MinimumWidthRequest = 1;
			_SurfaceView2.SetGraphID(this._GraphID);
			_SurfaceView2.SetAppWindowForms(OwnerAppWindow as AppWindowForms);

			GridAdd(_PlaybackViewPlace, _VideoView, 0, 0);

			if (CPC.Customization.GlobalCPC.ScreenShortMode != CPC.Customization.GlobalCPC.EScreenShotMode.None)
				AddScreenShort();
		}

		/// <summary>
		/// Adds a fixed sample image over the video; it lets input pass through so that taps still
		/// reach the panel.
		/// </summary>
		void AddScreenShort()
        {
            {
				Image img = new Image();
                img.Source = ImageSource.FromFile(UIC.ScreenShotSamples.BackSSImageName);
                img.Aspect = Aspect.Fill;
				img.InputTransparent = true;
				GridAdd(_RootLayout, img, 0, 0);
			}
		}

		private void DoAfterCreateSurface(Object sender, EventArgs ev)
		{
			if (_SurfaceView2 == null)
			{
				CPC.Engines.Log.WriteLine("sur: Error! No _SurfaceView2 in DoAfterCreateSurface");
				return;
			}

			_SurfaceAPI = this._SurfaceView2.GetAPI();
			_SurfaceAPI.SetMySurfaceEventsReceiver(_LastMySurfaceEvents);
			ManualUpdateLayout(false);
		}

		/// <summary>
		/// Detaches the receiver but keeps the surface for a later connect.
		/// </summary>
		public override void IVideoPanelOfPlayer_OnPlayerEngineDisconnect()
		{
			{
				if (_SurfaceAPI != null)
				{
					_SurfaceAPI.SetMySurfaceEventsReceiver(null);
				}
			}
		}

		/// <summary>
		/// Returns early until the panel has a width and a surface API. It fits the video into the
		/// panel while keeping its ratio, applies zoom, letterbox and overscan on the main panel,
		/// centres the result and sends it with the panel's offset to the surface. Subtitles are
		/// then set to the same rectangle.
		/// </summary>
		void ManualUpdateLayout( bool forceUpdate )
		{
			// Рано еще
			if (_RootLayout == null || m_bDestroing)
				return;
			{
				int width = UIC.DisplayState.DipToPixels((float)_RootLayout.Width);
				int height = UIC.DisplayState.DipToPixels((float)_RootLayout.Height);

				if (width < 1 || _SurfaceAPI == null)
				{
					// Сбросили, если не успели или нет API
					_SubtitlesPanel.Margin = new Thickness(0.0);
					return;
				}
				_bSizeInited = true;

				// External players draw their own picture, so no rectangle is computed, although
				// the size counts as initialized.
				if (CPC.Engines.Main.IsExternalPlayer)
				{
					CPC.Engines.Log.WriteLine("sur: Skip for external player");
					return;
				}

				if (_VideoView != null)
				{
					if (_VideoWidth > 0)
					{
						double ww = _VideoWidth;
						double hh = _VideoHeight;

						if (ww > 1 && _LastMySurfaceEvents != null)
                        {
							_LastMySurfaceEvents.ISourceEvents_PossibleFirstFrame();
						}

						BaseEngine.MyLayoutInterfaceLayoutParams l = new BaseEngine.MyLayoutInterfaceLayoutParams();
						float scale = _ChannelZoom;

						// A negative ratio means stretch to the whole panel.
						if (_CurrentRatioXY.Value < 0)
						{
							ww = width;
							hh = height;
						}
						else
						{
							if (_CurrentRatioXY.Value == 0)
							{
								CPC.Engines.Log.WriteLine("sur: Error ratio=0");
							}
							else
							{
								// Height follows from width and ratio; for example, width 800 with
								// ratio 2 and a pixel scale of 1 gives height 400.
								hh = (int)(ww / (_CurrentRatioXY.Value * UIC.OptionsElements.VideoOptionsManager.GetPixelRatioScale(OwnerAppWindow)));
								if (hh < 1)
									hh = 1;
							}
							// For a picture-in-picture panel of 1000x1000 with the 800x400 video
							// above, scaleW is 1.25 and scaleH is 2.5. The scale is 1.25, giving
							// 1000x500 placed at left 0 and top 250.
							float scaleW = width / (float)ww;
							float scaleH = height / (float)hh;
							scale = Math.Min(scaleW, scaleH) * (_Index > 0 ? 1f : _ChannelZoom);
							if (_Index == 0)
							{
								scale *= _CurrentRatioXY.CalculAddZoomFromLetterBox();
							}
						}

						if (_Index == 0)
							scale = UIC.OptionsElements.VideoOptionsManager.GetOverscanValue((int)ww) * scale;

						l.WidthPx = (int)(ww * scale);
						l.HeightPx = (int)(hh * scale);
						// With a zoom above 1 the size exceeds the panel, and the negative offsets
						// crop the picture equally on both sides.
						l.LeftPx = (width - l.WidthPx) / 2;
						l.TopPx = (height - l.HeightPx) / 2;

						// In portrait mode on the main panel outside Win32, the top offset is
						// limited to the OSD toolbar's fixed height. VLC views also get their
						// height recomputed from width and ratio, and are square when the ratio is
						// not positive.
						if (OwnerAppWindow.DisplayState.IsPortrait && _Index == 0 && !CPC.Customization.GlobalCPC.IsWin32WindowsCpcPlatform)
						{
							if (l.TopPx > PriroRel.OSD.OSDToolbar.FixHeight)
							{
								l.TopPx = UIC.DisplayState.DipToPixels(PriroRel.OSD.OSDToolbar.FixHeight);
							}
							if (_bVlcMode)
							{
								l.HeightPx = (int)(l.WidthPx * (_CurrentRatioXY.Value <= 0 ? 1f : 1f / _CurrentRatioXY.Value));
							}
						}

						l.UiZoom = scale;
						// The main window gets the channel zoom with the letterbox zoom, as folded into
						// scale above; picture-in-picture gets the plain channel zoom.
						l.ChannelZoom = _Index == 0 ? _ChannelZoom * _CurrentRatioXY.CalculAddZoomFromLetterBox() : _ChannelZoom;
						l.bFocrceUpdate = forceUpdate;
						l.bNeedToForegroundInWPF = _Index > 0;

						l.Ratio = _CurrentRatioXY.Ratio;

						// Сдвиг без этого где-то на 150-200 пикселей
						Point mainViewPoint = GetLocationOnMainTvWindow();
						l.ShiftX = UIC.DisplayState.DipToPixels(mainViewPoint.X);
						l.ShiftY = UIC.DisplayState.DipToPixels(mainViewPoint.Y);

						// Errors from the surface layout are ignored, so the subtitles are still
						// placed.
						try
						{
							_SurfaceAPI.MyLayout2(l);
						}
						catch
						{
						}

						SubtitlesLayoutPxl(l.LeftPx, l.TopPx, l.WidthPx, l.HeightPx, UIC.DisplayState.PixelsToDip(width), UIC.DisplayState.PixelsToDip(height));

						if (Tools.Log.bEnabledLogs)
						{
							CPC.Engines.Log.WriteLine(string.Format("sur: WND size {0}x{1} video size {2}x{3} (ratio {4}:{5} z{6}) {7} left={8} index={9} gid={10}",
								l.WidthPx, l.HeightPx, ww, hh, _CurrentRatioXY.Ratio.X, _CurrentRatioXY.Ratio.Y, scale, _VideoView.Width, l.LeftPx, _Index, _GraphID.UnsafeID));
							CPC.Engines.Log.WriteLine(string.Format("sur: LxT {0}x{1}", _VideoView.X, _VideoView.Y));
						}
					}
					else
					{
						CPC.Engines.Log.WriteLine("sur: ManualUpdateLayout width=0");
						// No video size is known yet, so the surface is set to 1x1 and the
						// subtitles span the whole panel.
						BaseEngine.MyLayoutInterfaceLayoutParams l = new BaseEngine.MyLayoutInterfaceLayoutParams();
						l.WidthPx = l.HeightPx = 0;
						l.bNeedToForegroundInWPF = _Index > 0;

						l.WidthPx = l.HeightPx = 1;
						_SurfaceAPI.MyLayout2(l);

						SubtitlesLayoutPxl(0, 0, width, height, UIC.DisplayState.PixelsToDip(width), UIC.DisplayState.PixelsToDip(height));
					}
				}
				else
				{
					CPC.Engines.Log.WriteLine("sur: ManualUpdateLayout SurfaceView=0");
				}
			}
		}

		/// <summary>
		/// Converts the pixel rectangle to device-independent units and sets margins so that the
		/// subtitle panel matches the picture. For example, a 400-wide picture at left 100 in a
		/// 600-wide panel gives a right margin of 100.
		/// </summary>
		private void SubtitlesLayoutPxl(int lpx, int tpx, int wpx, int hpx, double panelWidthDp, double panelHeightDp)
        {
			float s_left = UIC.DisplayState.PixelsToDip(lpx);
			float s_top = UIC.DisplayState.PixelsToDip(tpx);
			float s_width = UIC.DisplayState.PixelsToDip(wpx);
			float s_height = UIC.DisplayState.PixelsToDip(hpx);
			_SubtitlesPanel.Margin = new Thickness(s_left, s_top, panelWidthDp - s_width - s_left, panelHeightDp - s_height - s_top);
			_SubtitlesPanel.OnInitSize(s_width, s_height);

		}

		/// <summary>
		/// Sums the frame padding and the X,Y of each ancestor from the root grid up to, but not
		/// including, the main root layout. It stops early if a parent is missing. The main panel
		/// always returns 0,0, and on an exception the sum reached so far is returned.
		/// </summary>
		Point GetLocationOnMainTvWindow()
        {
			Point p = new Point(0, 0);
			try
			{
				if (_Index > 0)
				{
					if (_Frame != null)
					{
						p.X += _Frame.Padding.Left;
						p.Y += _Frame.Padding.Top;
						View v1 = _RootLayout;
						View mainRoot = OwnerAppWindow.PanelsLayout.MainRootLayout;
						do
						{
							if (v1 == null)
								break;

							p.X += v1.X;
							p.Y += v1.Y;
							v1 = v1.Parent as View;
						} while (mainRoot != v1);
					}
				}
			}
			catch (Exception e)
            {
				CPC.Engines.Log.WriteLine("GetLocationOnMainTvWindow crash! " + e.ToString());
            }
			return p;
        }

		public override void UpdatePipstate(bool fullscreen)
		{
			if (_SurfaceView2!=null)
				_SurfaceView2.UpdatePipstate(fullscreen);
		}

		/// <summary>
		/// Uses the same graph filter as AsyncThread_InitPlayer. It stores the new size, reloads
		/// the channel's ratio and zoom, then applies the ratio from the video. Layout runs on the
		/// UI thread and is forced unless the caller rules out a double resize.
		/// </summary>
		public void OnVideoSize(BaseEngine.GraphID graphID, int w, int h, BaseTypes.Ratio ratio, bool notPossibleDoubleResize)
        {
			if (!graphID.IsMediaPlayer && !graphID.IsCurrent && !graphID.Equals(_GraphID))
			{
				return;
			}

			if (Tools.Log.bEnabledLogs)
				CPC.Engines.Log.WriteLine(string.Format("sur: VideoSizeChanged {0}x{1} ratio={2}/{3} ", w, h, ratio.X, ratio.Y));

			{
				{
					_VideoWidth = w;
					_VideoHeight = h;

					BaseTypes.Channel ch = CPC.Engines.CurrentChannelStore.UI_GetCurrent_Channel(graphID);
					_CurrentRatioXY.OnSetChannel(ch);
					_CurrentRatioXY.SetFromERatio2(ratio, CPC.Helpers.CurrentRatioStorage.ERatioSource.FromVideoSize);
					SetZoomValue(GetZoomFromChannel(ch));
					if (Tools.Log.bEnabledLogs)
						CPC.Engines.Log.WriteLine(string.Format("sur: after set {0}/{1} ", _CurrentRatioXY.Ratio.X, _CurrentRatioXY.Ratio.Y));

					{
                        CPC.PlatformDepended.Sync.UIRunAsync(() =>
                        {
                            ManualUpdateLayout(!notPossibleDoubleResize);
                        });
                    }
				}
			}
		}

		/// <summary>
		/// Ignores other graphs and repeats of the same channel ID. A null channel still resets the
		/// ratio and sets zoom to 100.
		/// </summary>
		public override void IBaseVideoWindow_NotEngineModes_OnSetChannel(BaseEngine.GraphID graphID, BaseTypes.Channel ch)
		{
			if (!_GraphID.Equals(graphID))
				return;

			if (ch != null)
			{
				if (_LastChannelID.CompareIDes(ch.m_ID) == 0)
					return;

				_LastChannelID = ch.m_ID;
			}

			_CurrentRatioXY.OnSetChannel(ch);

			// Clearing the size makes the next layout shrink the old picture to 1x1 until the new
			// video size arrives.
			if (!CPC.Engines.Settings.EnginesSettings.bSavePictureFromPreviousChannel)
            {
				_VideoHeight = 0;
				_VideoWidth = 0;
			}
			if (_HidePrevChannelPictureManager != null)
				_HidePrevChannelPictureManager.OnSetChannel();

			IVideoWindow_SetZoom(GetZoomFromChannel(ch));
		}

		protected override void RemoveVideoPanel()
		{
			var pl = OwnerAppWindow.PanelsLayout.VideoPanelsLayout;
			pl.RemoveVideoPanel(RealRootView);
		}

		/// <summary>
		/// Uses the channel's stored zoom percent only when it is between 1 and 999; otherwise
		/// returns 100, so 0 or 1500 both give 100.
		/// </summary>
		private int GetZoomFromChannel(BaseTypes.Channel ch)
		{
			if (ch != null)
            {
				if (ch.m_Zoom > 0 && ch.m_Zoom < 1000)
				{
					return ch.m_Zoom;
				}
			}
			return 100;
		}

		/// <summary>
		/// Only acts on Android, where the surface is recreated and resent in place.
		/// </summary>
		public override void ResetOfSurface()
		{
			if (CPC.Customization.GlobalCPC.CpcPlatform == CPC.Customization.GlobalCPC.EPlatform.Android)
			{ 
				if (_SurfaceView2 != null)
                {
					_SurfaceView2.SoftRecreate();
					_SurfaceView2.ResendOfSurface();
                }
			}
		}

		/// <summary>
		/// Nothing happens unless the index changes. The new index updates the global window, the
		/// record icon, the border and the panel's slot. When the frame is moved, the surface is
		/// put into parent-changing mode for the move only.
		/// </summary>
		public override void SetIndex2(int index)
		{
			if (index != _Index)
			{
				_Index = index;

				if (index == 0)
				{
					_bForceResizeForWinUI3Mode = true;
				}

				if (index == 0)
				{
					CPC.Engines.Main.g_IVideoWindow = this;
				}
				UpdateRecordInd();

				if (_Frame == null)
				{
					OwnerAppWindow.PanelsLayout.VideoPanelsLayout.SetVideoPanelIndex(_RootLayout, _Index, this);
				}
                else
                {
					SetupFrameBorder();

					if (_SurfaceView2 != null)
					{
						_SurfaceView2.SetChaningParentMode(true);
					}
					OwnerAppWindow.PanelsLayout.VideoPanelsLayout.SetVideoPanelIndex(_Frame, _Index, this);
					if (_SurfaceView2 != null)
					{
						_SurfaceView2.SetChaningParentMode(false);
					}
				}
			}
		}

		void SetupFrameBorder()
        {
			if (_Frame == null)
				return;

			// The one-unit padding on picture-in-picture panels is what shows the border colour.
			_Frame.Padding = new Thickness(_Index == 0 ? 0 : 1);
			SetBorderColor(_RootLayout.Children.IndexOf(_RecordIndLayout) >= 0);
		}

		void SetBorderColor(bool rec)
        {
			if (_Frame == null)
				return;
			// Transparent on the main panel; on picture-in-picture panels red while recording,
			// otherwise the second gradient background colour.
			var br = _Index == 0 ? ProgSharedRes.MyColors.Transparent : rec ? ProgSharedRes.MyColors.Red : ProgSharedRes.WFBackgroudManager.CreateGradientBackgroundColor(255)[1];
			_Frame.SetBorderColor(br);
		}

		/// <summary>
		/// Subtitles are told about the new graph so that they follow it.
		/// </summary>
		public override void SetGraphID(BaseEngine.GraphID grID)
		{
            base.SetGraphID(grID);
			if (_SubtitlesPanel != null)
            {
				_SubtitlesPanel.OnCurrentGraphChanged(grID);
			}

		}

		/// <summary>
		/// Only picture-in-picture panels show the record icon. It is added or removed only when
		/// the recording state differs from what is shown, and the icon image is created once and
		/// kept.
		/// </summary>
		void UpdateRecordInd()
        {
			bool rec = false;
			if (_Index > 0)
			{
				BaseEngine.IBaseEngine be = CPC.Engines.Main.Engines.GetEngineByIDOrCurrent(_GraphID);
				rec = be != null && be.Engine_GetGraphOrCurrent(_GraphID).IsAnyRecordingInGraph() != null;
			}
			if (rec != (_RootLayout.Children.IndexOf(_RecordIndLayout) >= 0))
			{
				if (rec)
				{
					if (_RecordIndLayout.Children.Count == 0)
					{
						var img = new Image()
						{
							HorizontalOptions = LayoutOptions.EndAndExpand,
							WidthRequest = UIC.Dimentions.Font_Small,
							HeightRequest = UIC.Dimentions.Font_Small,
							Margin = new Thickness(UIC.Dimentions.LabelLeft)
						};
						img.Source = ProgSharedRes.UIImagesManager.MyImageFromResource("toolbar_record");
						_RecordIndLayout.Children.Add(img);
					}
					GridAdd(_RootLayout, _RecordIndLayout);
					SetBorderColor(true);
				}
				else
				{
					_RootLayout.Children.Remove(_RecordIndLayout);
					SetBorderColor(false);
				}
			}
		}
	}
}
