/*
 * Builds the Xamarin.Forms view tree of an app window and keeps its panels sized as the window
 * resizes, rotates, or changes layout mode. The constructor puts a gradient background into the
 * root grid and stacks the left panel from top to bottom as an EPG divider line, a caption grid
 * and the menu place. Sizing of the left menu and OSD panels goes to LeftMenuAndOsdLayoutManager
 * through UpdatePanelSizes. The resize handlers and changes to the menu place's children reach it
 * unless bSkipLayoutChanges is set. UpdateDivState2 sets the divider's visibility from the PLM
 * mode and the OSD panel's size, and popups and the right description frame are attached and
 * detached here.
 */
using System;
using CPC.Dvb;
using CPC.PlatformDepended;
using FrameworkConverter;
using PriroRel.ChannelsRelations;
using PriroRel.Code;
using PriroRel.FtvAppWindows;
using PriroRel.MainForm.LeftCaption.Elements;
using PriroRel.MainForm.LeftMenu;
using PriroRel.MyViews;
using PriroRel.PopupDialogs;
using PriroRel.UIEpg;
using PriroRel.UIScheduler;
using PriroRel.VideoPanels;
using ProgSharedRes;
using UIC;
using UIC.AppWindows;
using UIC.Layouts;
using UIC.UIManager;
using Xamarin.Forms;

namespace PriroRel.MainForm
{
	public class PanelsLayoutManagerForms : PanelsLayoutManager, RadioContentPanel.IRadioLayoutOwnerApi
	{
		Grid _RootLayout = new DefaultFrameworkGrid("RootLayout");
		internal Grid RootLayout
		{
			get
			{
				return _RootLayout;
			}
		}
		public override View MainRootLayout
		{
			get
			{
				return _RootLayout;
			}
		}
		internal Grid LeftTopCaptionLayout
		{
			get
			{
				return _LeftTopCaptionLayout;
			}
		}

		NativeGradientBackground _BackgroundView = new NativeGradientBackground();
        StackLayout _EpgDivFrame = new StackLayout();
        internal StackLayout _ResizeDivFrame = new StackLayout();

        Grid _LeftTopCaptionLayout = new DefaultFrameworkGrid("LeftTopCaptionLayout");
		internal GradientStackLayout2 _LeftPanel = new GradientStackLayout2(true, true);
		public Grid _LeftPanelMenuPlace = new DefaultFrameworkGrid("LeftPanelMenuPlace");
		internal GradientStackLayout2 _OsdParentPanel = new GradientStackLayout2(true, true);
        internal GradientStackLayout2 _RightDescriptionLayout;
        internal LeftMenuAndOsdLayoutManager _LeftMenuAndOsdLayoutManager;

        public ButtonsPanelForRadio _ButtonsPanelForRadio;

        public static int RootLayoutVideoRowIndex;

		internal void SetBackgroundType(NativeGradientBackground.EBackgroundType type, bool force)
		{
			_BackgroundView.SetBackgroundType(type, force);
		}

		public PanelsLayoutManagerForms(AppWindow wnd)
			: base(wnd)
		{
            // A static hook, so the most recently built instance is the one radio panels report
            // to.
            RadioContentPanel.RadioLayoutOwnerApi = this;
            _LeftMenuAndOsdLayoutManager = new LeftMenuAndOsdLayoutManager(this);


			// The background sits in the root grid at the row index held in the static
			// RootLayoutVideoRowIndex.
			FrameworkConverter.FrameworkConverter.GridAdd(_RootLayout, _BackgroundView, 0, RootLayoutVideoRowIndex);

			_LeftPanelMenuPlace.BackgroundColor = MyColors.Transparent;


			VideoPanelsLayout = new VideoPanelsLayoutManagerWithLowChild(this);
			MainRootLayout.SizeChanged += OnMainLayoutSized;

			_LeftPanel.Padding = new Thickness(FTVDisplayState.SafeAreaPadding.Left, FTVDisplayState.SafeAreaPadding.Top, 0, FTVDisplayState.SafeAreaPadding.Bottom);

			_EpgDivFrame.HeightRequest = 1;
			_EpgDivFrame.HorizontalOptions = LayoutOptions.FillAndExpand;
			_EpgDivFrame.BackgroundColor = MyColors.portret_epg_div_color;
			// Insertion order fixes the vertical order of the left panel: divider, then caption,
			// then menu place. GetLeftPanelMenuPlaceHeight relies on these three being its
			// content.
			_LeftPanel.Add(_EpgDivFrame);

			_LeftTopCaptionLayout.HorizontalOptions = LayoutOptions.FillAndExpand;
			_LeftTopCaptionLayout.VerticalOptions = LayoutOptions.Fill;
			_LeftTopCaptionLayout.RowDefinitions.Add(new RowDefinition() { Height = GridLength.Auto });
			_LeftPanel.Add(_LeftTopCaptionLayout);

			_LeftPanelMenuPlace.HorizontalOptions = LayoutOptions.FillAndExpand;
			_LeftPanelMenuPlace.VerticalOptions = LayoutOptions.FillAndExpand;
			_LeftPanel.Add(_LeftPanelMenuPlace);

			// Adding or removing a menu page changes how much room the left panel needs, so both
			// events trigger a size update.
			_LeftPanelMenuPlace.ChildAdded += _LeftPanelMenuPlace_ChildrenChanged;
			_LeftPanelMenuPlace.ChildRemoved += _LeftPanelMenuPlace_ChildrenChanged;

			_OsdParentPanel.Root2.SizeChanged += _LeftMenuAndOsdLayoutManager._OsdParentPanel_SizeChanged;


            _ResizeDivFrame.BackgroundColor = MyColors.SecondColor;
            _ResizeDivFrame.IsVisible = false;

		}


        public override bool IsMouseInMenuPanel()
        {
            // A hidden left panel can never contain the mouse.
            if (!_LeftPanel.IsVisible)
                return false;

            double[] pos = OwnerAppWindow.PlatformDependedMouseApi.GetMousePosition(_LeftPanel.Root2);
            // Only the horizontal coordinate relative to the left panel is tested. For example,
            // with a panel 400 wide, x = 399 counts as inside and x = 400 does not.
            return (pos[0] >= 0 && pos[0] < _LeftPanel.Width);
        }

		public override void OnMainScreenResize()
		{
			base.OnMainScreenResize();
		}
        public double GetLeftPanelMenuPlaceHeight()
        {
            // Worked example: panel height 800, visible divider 1, caption 60 gives 739 for the
            // menu place. A hidden divider is not subtracted. Before the first layout, the height
            // is not positive and -1 is returned.
            if (_LeftPanel.Height > 0)
                return _LeftPanel.Height - (_EpgDivFrame.IsVisible ? _EpgDivFrame.Height : 0) - _LeftTopCaptionLayout.Height;
            else
                return -1;
        }

        public override void BeforeResizingEvents(double width, double height)
        {
            // The display state is updated first so that the playback panel and the panel sizing
            // below work with the new window size.
            OwnerAppWindow.DisplayState.UpdateScreenSize(width, height);
        	// The last video rect is the full window.
        	_LastVideoPanelRect = new UICRect(0,0, width, height);
            UIManager.PlaybackPanelManager._m.OnResizeMainLayout();

            UpdatePanelSizes(true, false);
            VideoPanelsLayout.ResizeVideoPanels();
        }

		UICRect _LastVideoPanelRect;
		
		Size RootSize
		{
			get
			{
				return ((AppWindowForms)OwnerAppWindow).AppWindowContentPage.Bounds.Size;
			}
		}

		/// <summary>
		/// Runs on every size change of the root layout. Panels and video are resized before popups
		/// are told, and the new root size is then passed to the engine converted from DIP to
		/// pixels.
		/// </summary>
		void OnMainLayoutSized(object sender, EventArgs e)
		{

            UpdatePanelSizes(true, false);
            VideoPanelsLayout.ResizeVideoPanels();

			PopupDialogsManager.OnDisplaySizeOrRotate();

			Size rootSize = RootSize;
			CPC.Engines.ProgEngine.EnginePlatformApiCPCImp.g_DefaultEnginePlatformApi.OsWrapper.EnAPI_SetDisplaySize(DisplayState.DipToPixels(rootSize.Width), DisplayState.DipToPixels(rootSize.Height));

			ScaleIfWindowTooSmall(rootSize.Width, rootSize.Height);


		}
		public override void AfterRotate(double width, double height)
		{
			// The screen size is updated right away; the base rotation handling, the forced layout
			// and the OSD notice are queued through Sync.UIRunAsync.
			OwnerAppWindow.DisplayState.UpdateScreenSize(width, height);

			Sync.UIRunAsync(() =>
			{


				base.AfterRotate(width, height);
				FrameworkConverter.FrameworkConverter.ForceLayout(RootLayout);

				if (OwnerAppWindow.OSD != null)
				{
					OwnerAppWindow.OSD.OnRotate();
				}

			});


		}


        void _LeftPanelMenuPlace_ChildrenChanged(object sender, ElementEventArgs e)
        {
            // While layout changes are suppressed, menu child changes are ignored, so sizes must
            // be refreshed explicitly once suppression ends.
            if (bSkipLayoutChanges)
                return;

            UpdatePanelSizes(true, false);
        }

        protected override void UpdatePanelSizes(bool force, bool inResizeTime)
        {
            if (bSkipLayoutChanges)
                return;

            _LeftMenuAndOsdLayoutManager.UpdatePanelSizes(_PlmMode, force, inResizeTime);
        }

        protected override void SetPlmMode2(PanelsLayoutManager.EPLMMode mode)
        {
            // Setting the same mode again does nothing; a new mode only refreshes the divider here
            // and does not itself resize panels.
            if (_PlmMode == mode)
                return;
            _PlmMode = mode;

            UpdateDivState2(_OsdParentPanel.Root2);
        }

        internal void UpdateDivState2(View osdPanel)
        {
            if (_EpgDivFrame == null)
                return;


            // The divider shows only when the OSD panel is visible and taller than 1. Then it is
            // colored in both left-panel modes, shown in portrait OsdMenu mode but transparent
            // when the OSD shows nothing or only subtitles, and hidden in any other mode.
            if (osdPanel.IsVisible && osdPanel.Height > 1)
            {
                if (_PlmMode == EPLMMode.PortretLeftPanel || _PlmMode == EPLMMode.LandscapeLeftPanel)
                {
                    _EpgDivFrame.BackgroundColor = MyColors.portret_epg_div_color;
                    _EpgDivFrame.IsVisible = true;
                }
                else if (_PlmMode == EPLMMode.OsdMenu && OwnerAppWindow.DisplayState.IsPortrait)
                {
                    _EpgDivFrame.BackgroundColor = OwnerAppWindow.OSD.IsNoneOrSubtitles ? MyColors.Transparent : MyColors.portret_epg_div_color;
                    _EpgDivFrame.IsVisible = true;

                }
                else
                {
                    _EpgDivFrame.IsVisible = false;
                }
            }
            else
            {
                _EpgDivFrame.IsVisible = false;
            }

        }


		public void SetRightDescriptionView(Layout descriptionView)
		{
			// The description frame is created on the first non-null view. A null view removes and
			// drops an existing frame, and does nothing when there is none.
			if (_RightDescriptionLayout == null)
			{
				if (descriptionView == null)
					return;

				_RightDescriptionLayout = new GradientStackLayout2(true, true);
				_RightDescriptionLayout.SetBackgroundType(NativeGradientBackground.EBackgroundType.LeftPanelOnlyLeft, true);

				// The top margin takes the toolbar height current at creation time; later toolbar
				// height changes do not move an existing frame.
				_RightDescriptionLayout.Margin = new Thickness(Dimentions.LeftRightBorder,
					ExpandedButtonPanelForLeftCaptionMenu.g_LastToolbarHeight, Dimentions.LeftRightBorder, 0);

				_LeftMenuAndOsdLayoutManager.AddRightChListDescriptionFrame(_RightDescriptionLayout.Root2);
			}
			else
			{
				if (descriptionView == null)
				{
					_LeftMenuAndOsdLayoutManager.RemoveRightChListDescriptionFrame(_RightDescriptionLayout.Root2);
					_RightDescriptionLayout = null;
					return;
				}
			}
			_RightDescriptionLayout.Content = descriptionView;
		}

		public override void OnBeginResize(bool fromTouch)
        {
            _bIsResizeMode = true;

            // Landscape resizing shows the resize divider and portrait shows the EPG divider.
            // OnEndResize hides the resize divider and recomputes the EPG divider's state.
            if (!OwnerAppWindow.DisplayState.IsPortrait)
            {
                _ResizeDivFrame.IsVisible = true;
            }
            else
            {
                _EpgDivFrame.IsVisible = true;   
            }
            if (OwnerAppWindow.LeftMenuPanelCaptionModel != null)
                OwnerAppWindow.LeftMenuPanelCaptionModel.OnResizeBegin(fromTouch);

        }

        public override void OnEndResize()
        {
            _ResizeDivFrame.IsVisible = false;

            _bIsResizeMode = false;
            // Sizes are recomputed before the divider state, since UpdateDivState2 reads the OSD
            // panel's new height.
            UpdatePanelSizes(true, false);
            UpdateDivState2(_OsdParentPanel.Root2);

            if (OwnerAppWindow.LeftMenuPanelCaptionModel != null)
                OwnerAppWindow.LeftMenuPanelCaptionModel.OnResizeEnd();

        }

		public void SetMainVideoPanelColor(Color c)
		{
			VideoPanelsLayout.SetMainVideoPanelColor(c);
		}

        public void ScaleIfWindowTooSmall(double width, double height)
        {
        }

        public void OnRadioOnTopMinHeightChange(double h)
        {
            _LeftMenuAndOsdLayoutManager.OnRadioOnTopMinHeightChange(h);
        }

        internal void AddPopupDialog(PopupBaseDialog p)
        {
            // Popups go into the root grid at 0, 0.
            FrameworkConverter.FrameworkConverter.GridAdd(_RootLayout, p, 0, 0);
        }

        internal void RemovePopupDialog(PopupBaseDialog p)
        {
            _RootLayout.Children.Remove(p);
        }
    }
}
