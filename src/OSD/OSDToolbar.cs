/*
 * Builds the top toolbar row of an app window as a one-row grid and keeps it fitted to the
 * available width. CreateView adds the expanded button panel, optional back, clock and battery
 * views, a star-width drag area, volume, lock, description, channel menu and window buttons in a
 * fixed order, then registers UpdateVisibleOfButtons as a delayed size handler. On each resize,
 * the width left after fixed parts is passed in turn through the list from GetAllItems, and each
 * item draws from it by reference. AfterCreate subscribes to menu-mode and orientation events, and
 * OnDestroy removes them. A lock on the instance plus _bTerminated stop resize and timer work once
 * destroyed.
 */
using CPC.Customization;
using CPC.Customization.Win;
using CPC.Utils;
using FrameworkConverter;
using System;
using System.Collections.Generic;
using System.Linq;
using UIC.AppWindows;
using Xamarin.Forms;


namespace PriroRel.OSD
{
    class OSDToolbar : BaseUITopPanel
    {
        /// <summary>
        /// Recomputed on every read: one button size plus the border, plus the top safe-area
        /// padding only while fullscreen mode asks for it, so a new orientation can yield a new
        /// height.
        /// </summary>
        public static double FixHeight => UIC.Dimentions.ToolBarButtonSize + UIC.Dimentions.LeftRightBorder + (UIC.PlatformDepended.MobileFullscreenMode.IsRequestSafeAreaPadding() ? PriroRel.Code.FTVDisplayState.SafeAreaPadding.Top : 0);

        /// <summary>
        /// The margin goes on the side facing the rest of the toolbar: right margin in left-menu
        /// mode, left margin in right-menu mode. CreateView calls this first in left-menu mode and
        /// last in right-menu mode, which puts the panel at the start or the end of the row; the
        /// grid is added to the parent before InitLayout2 fills it.
        /// </summary>
        static public Xamarin.Forms.Grid InitLayout(UIC.UIElemetModels.IGroup parent)
        {
            Xamarin.Forms.Grid expandedPanel = new DefaultFrameworkGrid("InitLayout");
            expandedPanel.ColumnSpacing = UIC.Dimentions.ToolBarButtonDiv;
            if (!UIC.Options.RightMenuMode)
                expandedPanel.Margin = new Xamarin.Forms.Thickness(0, 0, UIC.Dimentions.VerticalGroupsDiv, 0);
            else
                expandedPanel.Margin = new Xamarin.Forms.Thickness(UIC.Dimentions.VerticalGroupsDiv, 0, 0, 0);
            parent.AddChild(expandedPanel);


            UIC.Layouts.ExpandedButtonPanelForLeftCaptionMenu.InitLayout2(new PriroRel.UIElements.MyGridGroupHor(expandedPanel));


            return expandedPanel;
        }


        Xamarin.Forms.Grid _MainLayout = new DefaultFrameworkGrid("OSDToolbar");

        Grid _LeftMenuExpendedPanelStackLayout;


        /// <summary>
        /// Holds every top button created in CreateView; it is the list that receives focus and
        /// visibility updates and is destroyed in OnDestroy.
        /// </summary>
        List<UIC.UIElemetModels.TopButtons.TopButtonBase> _Buttons = new List<UIC.UIElemetModels.TopButtons.TopButtonBase>();

        /// <summary>
        /// One parameter object shared by all buttons, carrying the owning window.
        /// </summary>
        UIC.UIElemetModels.TopButtons.TopButtonsParams _ButtonBaseParams;
        private UIC.UIElemetModels.TopButtons.TopButtonChannelContextMenu _TopButtonChannelContextMenu;
        private UIC.UIElemetModels.TopButtons.VodOsdToolbarTopButtonBackButton _BackButtonForVod;

        private UIC.UIElemetModels.TopButtons.TopButtonLock _TopButtonLock;
        private UIC.UIElemetModels.TopButtons.TopButtonRightDescription _TopButtonRightDescription;
        private PriroRel.UIElements.TopPanel.TopPanelClockView _TopPanelClockView;
        UIElements.TopPanel.TopPanelBatteryLevelView _TopPanelBatteryLevelView;
        private PriroRel.UIElements.TopPanel.TopPanelVolumeView _TopPanelVolumeView;
        UIC.Layouts.SearchEpgPanelHelper _SearchEpgPanelHelper;
        UIC.Layouts.WindowButtonsHelper _WindowButtonsHelper;
        /// <summary>
        /// Set under the lock in OnDestroy; the resize pass and the timer callback check it under
        /// the same lock and stop once it is true.
        /// </summary>
        bool _bTerminated;
        /// <summary>
        /// When true, the volume view goes on a second grid row spanning all columns instead of
        /// taking a column in the first row, and it is left out of the width pass.
        /// </summary>
        bool _bVolumeInSecondLine;

        public OSDToolbar(UIC.AppWindows.AppWindow o) : base(o)
        {
            _ButtonBaseParams = new UIC.UIElemetModels.TopButtons.TopButtonsParams(null, false, this.OwnerAppWindow);

        }

        public override Xamarin.Forms.View CreateView()
        {
            // Volume controls appear only when the audio control type is not Parent and playback
            // is not in an external player.
            bool bVolume = CPC.Engines.Audio.ControlType != CPC.Engines.Audio.EControlType.Parent && !CPC.Engines.Main.IsExternalPlayer;

            _MainLayout.ColumnSpacing = UIC.Dimentions.ToolBarButtonDiv;
            _MainLayout.HorizontalOptions = LayoutOptions.FillAndExpand;

            PriroRel.UIElements.MyGridGroupHor uic_root = new PriroRel.UIElements.MyGridGroupHor(_MainLayout);
            UIC.UIElemetModels.UIElemetModelsViewCreator uiElementCreator = new PriroRel.UIElements.UIElementCreatorForms(uic_root, null, null);

            // A single row of FixHeight; the columns are cleared so that later children start from
            // column 0.
            _MainLayout.RowDefinitions.Add(new RowDefinition() { Height = FixHeight });
            _MainLayout.HeightRequest = FixHeight;
            _MainLayout.ColumnDefinitions.Clear();
            if (!UIC.Options.RightMenuMode)
                _LeftMenuExpendedPanelStackLayout = InitLayout(uic_root);

            // The VOD back button exists only when a second tap on the video does not open the
            // channel list.
            if (!OwnerAppWindow.VideoTapMode.bOpenChannelListBySecondTap)
            {
                PriroRel.UIElements.UIElementCreatorForms guiItemCreaterUIC = new PriroRel.UIElements.UIElementCreatorForms(uic_root, null, null);
                _Buttons.Add(_BackButtonForVod = new UIC.UIElemetModels.TopButtons.VodOsdToolbarTopButtonBackButton(guiItemCreaterUIC, guiItemCreaterUIC.RootGroup, _ButtonBaseParams));
            }

            if (UIC.PlatformDepended.MobileFullscreenMode.IsFullscreen())
                _TopPanelClockView = new PriroRel.UIElements.TopPanel.TopPanelClockView(uic_root, this.OwnerAppWindow);

            if (FtvPlatformDepended.BatteryLevel.IsNeedBattery() && UIC.PlatformDepended.MobileFullscreenMode.IsFullscreen())
                _TopPanelBatteryLevelView = new PriroRel.UIElements.TopPanel.TopPanelBatteryLevelView(uic_root, this.OwnerAppWindow);


            // The current column count is the next free index; this star column takes the leftover
            // width, so items added before it stay left and items added after it are pushed right.
            int iColumn = _MainLayout.ColumnDefinitions.Count;
            _MainLayout.ColumnDefinitions.Add(new ColumnDefinition() { Width = GridLength.Star });
            FrameworkConverter.FrameworkConverter.GridAdd(_MainLayout, new PriroRel.MyViews.NativeTouchReceiverMoveWnd(_ButtonBaseParams.OwnerAppWindow), iColumn, 0);


            if (bVolume && !_bVolumeInSecondLine)
            {
                _TopPanelVolumeView = new PriroRel.UIElements.TopPanel.TopPanelVolumeView(this.OwnerAppWindow);
                uic_root.AddChild(_TopPanelVolumeView.Root);
            }

            if (_SearchEpgPanelHelper != null)
                _SearchEpgPanelHelper.Create(_Buttons, uiElementCreator, uic_root, _ButtonBaseParams, null);

            if (!OwnerAppWindow.DisplayState.IsMobilePortraitMode)
                _Buttons.Add(_TopButtonLock = new UIC.UIElemetModels.TopButtons.TopButtonLock(uiElementCreator, uic_root, _ButtonBaseParams));
            _Buttons.Add(_TopButtonRightDescription = new UIC.UIElemetModels.TopButtons.TopButtonRightDescription(uiElementCreator, uic_root, _ButtonBaseParams, _TopButtonLock));

            // PiP is possible only when an OS picture-in-picture service exists and reports it can
            // be used.
            bool bPip = UIC.PlatformDepended.OsPictureInPicture != null && UIC.PlatformDepended.OsPictureInPicture.IsPossible();

            // Without PiP the channel context menu is placed before the window buttons; with PiP
            // the same button is created after them instead, so only its position changes.
            if (!bPip)
                _Buttons.Add(_TopButtonChannelContextMenu = new UIC.UIElemetModels.TopButtons.TopButtonChannelContextMenu(uiElementCreator, uic_root, _ButtonBaseParams));


            _WindowButtonsHelper = new UIC.Layouts.WindowButtonsHelper();
            _WindowButtonsHelper.Create(_Buttons, uiElementCreator, uic_root, _ButtonBaseParams, true);


            if (bPip)
                _Buttons.Add(_TopButtonChannelContextMenu = new UIC.UIElemetModels.TopButtons.TopButtonChannelContextMenu(uiElementCreator, uic_root, _ButtonBaseParams));



            // Non-short-circuit & on two bools gives the same result as && here.
            if (_bVolumeInSecondLine & bVolume)
            {
                _TopPanelVolumeView = new PriroRel.UIElements.TopPanel.TopPanelVolumeView(this.OwnerAppWindow);

                _MainLayout.RowDefinitions.Add(new RowDefinition() { Height = GridLength.Auto });
                // The view goes into column 0 of the new auto-height row, then spans every column
                // counted at this point, inset by one button size on each side.
                FrameworkConverter.FrameworkConverter.GridAdd(_MainLayout, _TopPanelVolumeView.Root, 0, 1);
                Grid.SetColumnSpan(_TopPanelVolumeView.Root, _MainLayout.ColumnDefinitions.Count);
                _TopPanelVolumeView.SetSecondLineMode(true);

                _TopPanelVolumeView.Root.Margin = new Thickness(UIC.Dimentions.ToolBarButtonSize, 0, UIC.Dimentions.ToolBarButtonSize, 0);
            }



            // When the helper reports that it registered the delayed size handler, all items are
            // first passed a width of -1 through HideAllItems before the first resize pass runs.
            if (FrameworkConverter.FrameworkConverter.SetDelayedSizeChangedIfNeed(_MainLayout, UpdateVisibleOfButtons))
                HideAllItems();

            if (UIC.Options.RightMenuMode)
                _LeftMenuExpendedPanelStackLayout = InitLayout(uic_root);


            // Applies the current menu mode once so focus and visibility are right before any
            // change event arrives.
            LeftMenuPanelManager_OnChangeMeniMode(this.OwnerAppWindow.LeftMenuPanelManager.LeftPanelMode);
            this.OwnerAppWindow.ChRightDescriptionPanelManager.OnVisibleChanged += ChRightDescriptionPanelManager_OnVisibleChanged;

            return _MainLayout;
        }




        /// <summary>
        /// Re-reads FixHeight because the safe-area term inside it can change with orientation.
        /// </summary>
        private void OnChangeOrientation()
        {
            _MainLayout.RowDefinitions[0].Height = FixHeight;
            _MainLayout.HeightRequest = FixHeight;
        }

        private void ChRightDescriptionPanelManager_OnVisibleChanged(bool HideFromBack)
        {
            // Reuses the menu-mode handler with the mode read now, so a change in the description
            // panel's visibility refreshes every button.
            LeftMenuPanelManager_OnChangeMeniMode(OwnerAppWindow.IUIMainApi_GetMenuMode());
        }

        void LeftMenuPanelManager_OnChangeMeniMode(UIC.AppWindows.ELeftPanelMode mode)
        {
            var videoMode = OwnerAppWindow.IUIMainApi_VideoPanel_GetMode();

            // Buttons are focusable in every menu mode except NewGroups01 and NewGroups02.
            bool bFocus = mode != UIC.AppWindows.ELeftPanelMode.NewGroups01 && mode != UIC.AppWindows.ELeftPanelMode.NewGroups02;
            foreach (var it in _Buttons)
            {
                it.SetFocusable(bFocus);
                it.OnUpdateVisible(mode, videoMode);
            }

            if (_BackButtonForVod != null)
                _BackButtonForVod.OnUpdateVisible(mode, OwnerAppWindow.IUIMainApi_VideoPanel_GetMode());
        }
        public override void AfterCreate()
        {
            if (_TopPanelVolumeView != null)
                _TopPanelVolumeView.AfterCreate();

            OwnerAppWindow.LeftMenuPanelManager.OnChangeMenuMode += LeftMenuPanelManager_OnChangeMeniMode;

            OwnerAppWindow.DisplayState.OnChangeOrientation += OnChangeOrientation;
        }


        /// <summary>
        /// The order of this list is the order in which the width pass hands out space. Entries can
        /// be null for items not created in this configuration, and callers skip them. The volume
        /// view goes near the front in LiveWhite or LiveTransparent video mode and near the end
        /// otherwise, and it is left out entirely when on the second line.
        /// </summary>
        private List<UIC.UIElemetModels.TopButtons.ITopPanelItem> GetAllItems()
        {
            var videoMode = OwnerAppWindow.IUIMainApi_VideoPanel_GetMode();
            bool bVideoWhite = videoMode == UIC.AppWindows.EVideoPanelMode.LiveWhite || videoMode == UIC.AppWindows.EVideoPanelMode.LiveTransparent;

            var OutList = new List<UIC.UIElemetModels.TopButtons.ITopPanelItem>();

            OutList.Add(_TopButtonChannelContextMenu);
            OutList.Add(_BackButtonForVod);
            if (bVideoWhite && !_bVolumeInSecondLine)
                OutList.Add(_TopPanelVolumeView);
            OutList.Add(_WindowButtonsHelper.TopButtonWindowMinimization);
            OutList.Add(_WindowButtonsHelper.TopButtonWindowClose);
            OutList.AddRange(UIC.Layouts.ExpandedButtonPanelForLeftCaptionMenu.g_TopExpandedItems);

            OutList.Add(_TopButtonRightDescription);
            if (_SearchEpgPanelHelper != null)
                _SearchEpgPanelHelper.AddTopPanelItems(OutList);

            if (!bVideoWhite && !_bVolumeInSecondLine)
                OutList.Add(_TopPanelVolumeView);

            OutList.Add(_TopPanelBatteryLevelView);
            OutList.Add(_TopPanelClockView);
            OutList.Add(_WindowButtonsHelper.TopButtonAndroidPIP);
            OutList.Add(_TopButtonLock);
            return OutList;
        }

        void HideAllItems()
        {
            var items = GetAllItems();
            // The same -1 is passed by reference to every non-null item in turn.
            double width = -1;
            foreach (var it in items)
            {
                if (it != null)
                    it.ITopPanelItem_UpdateWidthPull(ref width);
            }
        }

        private void UpdateVisibleOfButtons()
        {

            // The toolbar height is published for the expanded panel before the lock and before
            // the early-return checks.
            UIC.Layouts.ExpandedButtonPanelForLeftCaptionMenu.g_LastToolbarHeight = _MainLayout.Height;
            lock (this)
            {
                // Returns while destroyed or before layout has given the grid a positive width.
                if (_bTerminated || _MainLayout.Width <= 0)
                    return;
                int width = 0;
                double columnSpacing = _MainLayout.ColumnSpacing;
                // Available width is the grid width minus padding, the window buttons' divider
                // width, three column spacings and the expanded panel with its margins. For
                // example, 800 wide with no padding, a divider of 20, spacing 4 and a panel of 100
                // plus 8 margin leaves 800 − 20 − 12 − 108 = 660.
                double totalWidthP = _MainLayout.Width - _MainLayout.Padding.HorizontalThickness;
                totalWidthP -= _WindowButtonsHelper.CurrentHorizontalDivModelWidth;
                totalWidthP -= columnSpacing * 3;
                totalWidthP -= _LeftMenuExpendedPanelStackLayout.Width + _LeftMenuExpendedPanelStackLayout.Margin.HorizontalThickness;
                totalWidthP -= width;

                var items = GetAllItems();

                // BatchBegin and BatchCommit group all the visibility and width changes of this
                // pass.
                _MainLayout.BatchBegin();
                foreach (var it in items)
                {
                    // Each item draws from the remaining width; whenever it returns true, one
                    // column spacing is also deducted before the next item.
                    if (it != null && it.ITopPanelItem_UpdateWidthPull(ref totalWidthP))
                        totalWidthP -= columnSpacing;
                }

                // Whatever width is left after all items goes to the inline volume view.
                if (_TopPanelVolumeView != null && !_bVolumeInSecondLine)
                    _TopPanelVolumeView.ApplyWidth(totalWidthP + width);

                if (_SearchEpgPanelHelper != null)
                {
                    _SearchEpgPanelHelper.ITopPanelItem_UpdateWidthPull(ref totalWidthP);
                    _SearchEpgPanelHelper.ApplyWidth(totalWidthP + width);
                }
                _MainLayout.BatchCommit();
            }
        }
        /// <summary>
        /// Runs the clock and battery refresh on the UI thread under the lock, skipping it after
        /// destruction; any exception inside is swallowed.
        /// </summary>
        public override void OnTimer()
        {
            CPC.PlatformDepended.Sync.UIRunAsync(delegate
            {
                try
                {
                    lock (this)
                    {
                        if (!_bTerminated)
                        {
                            if (_TopPanelClockView != null) _TopPanelClockView.OnTimer();
                            if (_TopPanelBatteryLevelView != null) _TopPanelBatteryLevelView.OnTimer();
                        }
                    }
                }
                catch
                {
                }
            });
        }
        /// <summary>
        /// The description-panel event is removed before the lock; the terminated flag is then set,
        /// the expanded panel released, events removed, and every button and view destroyed, all
        /// under the same lock the callbacks use.
        /// </summary>
        public override void OnDestroy()
        {
            OwnerAppWindow.ChRightDescriptionPanelManager.OnVisibleChanged -= ChRightDescriptionPanelManager_OnVisibleChanged;

            base.OnDestroy();
            lock (this)
            {
                _bTerminated = true;
                UIC.Layouts.ExpandedButtonPanelForLeftCaptionMenu.DoneLayout();
                OwnerAppWindow.LeftMenuPanelManager.OnChangeMenuMode -= LeftMenuPanelManager_OnChangeMeniMode;
                OwnerAppWindow.DisplayState.OnChangeOrientation -= OnChangeOrientation;
                foreach (var it in _Buttons)
                    it.OnDestroy();
                if (_TopPanelVolumeView != null)
                {
                    _TopPanelVolumeView.OnDestroy();
                }

                if (_TopPanelClockView != null)
                    _TopPanelClockView.OnDestroy();
                if (_TopPanelBatteryLevelView != null) _TopPanelBatteryLevelView.OnDestroy();


            }
        }
    }
}
