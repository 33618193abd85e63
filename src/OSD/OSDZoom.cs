/*
 * Shows a bottom OSD panel for video zoom: a percent label, a draggable ZoomCustomView and, on
 * touch devices only, a "100%" reset button. Dragging maps the touch fraction onto the zoom range
 * and applies it on the UI thread, and UpdateValue reads the current zoom back into the label and
 * view. Size changes stretch the zoom view over the remaining width, capped at
 * ToolBarVolumeMaxWidth. OnDestroy nulls _ZoomView under the lock, after which queued updates and
 * size events do nothing.
 */
using PriroRel.Code;
using PriroRel.MyViews;
using System;
using System.Linq;
using UIC.Actions;
using UIC.Helpers;
using Xamarin.Forms;

namespace PriroRel.OSD
{
    class OSDZoom : BaseUIBottomPanel
    {
        Xamarin.Forms.StackLayout _MainLayout = new Xamarin.Forms.StackLayout();
        /// <summary>
        /// Cached width of the reset button plus its margins; zero means it has not been measured
        /// yet.
        /// </summary>
        double _ButtonWidthAndSpace;
        double _Div;
        PriroRel.MyViews.DescriptionLabel _Percent = new MyViews.DescriptionLabel();
        PriroRel.MyViews.ZoomCustomView _ZoomView = new MyViews.ZoomCustomView();
        PriroRel.MyViews.TextButtonView _Zoom100Button = new MyViews.TextButtonView();
        public OSDZoom(UIC.AppWindows.AppWindow o) : base(o)
        {
        }

        public override View CreateView()
        {
            _MainLayout.Padding = new Thickness(Math.Max(UIC.Dimentions.LeftRightBorder, FTVDisplayState.RoundConterRarius));
            _MainLayout.Orientation = StackOrientation.Horizontal;
            _MainLayout.HorizontalOptions = LayoutOptions.FillAndExpand;
            _MainLayout.Spacing = 0;
            _Percent.Margin = new Thickness(0, 0, UIC.Dimentions.ToolBarButtonDiv, 0);
            _Percent.MinimumWidthRequest = UIC.Dimentions.TextBoxShortWidth;
            _Percent.HorizontalTextAlignment = TextAlignment.Center;
            _Percent.VerticalOptions = LayoutOptions.Center;
            _MainLayout.Children.Add(_Percent);

            _ZoomView.VerticalOptions = LayoutOptions.Center;
            _ZoomView.HeightRequest = UIC.Dimentions.ToolBarVolumeHeight;
            _MainLayout.Children.Add(_ZoomView);
            _ZoomView.TouchChanging += OnZoomTouch;

            // The reset button is added only when touch input is present; keyboard users reset
            // with the center key instead.
            if (UIC.Managers.InputTypeManager.bTouchPressent)
            {
                StackLayout panel = new StackLayout();
                panel.Orientation = StackOrientation.Horizontal;
                panel.HorizontalOptions = new LayoutOptions(LayoutAlignment.End, true);

                _Zoom100Button.Text = "100%";
                _Zoom100Button._FormsMyControlHelper.Click += zoom100_Click;
                _Zoom100Button.FontSize = UIC.Dimentions.Font_Medium;


                panel.Children.Add(_Zoom100Button);

                _MainLayout.Children.Add(panel);
            }

            _MainLayout.SizeChanged += _View_SizeChanged;

            return _MainLayout;
        }




        public override void AfterCreate()
        {
            base.AfterCreate();
            UpdateValue();
        }

        /// <summary>
        /// The fraction is mapped linearly onto the zoom range and truncated by the int cast; with
        /// a range of 50 to 200, v = 0.5 gives 125. Work is queued only when the value differs from
        /// the one shown.
        /// </summary>
        void OnZoomTouch(float v)
        {
            int newV = (int)((UIC.Actions.Items.ZoomIn.ZoomMax - UIC.Actions.Items.ZoomIn.ZoomMin) * v + UIC.Actions.Items.ZoomIn.ZoomMin);
            if (_ZoomView == null)
                return;

            if (_ZoomView.Value != newV)
            {
                CPC.PlatformDepended.Sync.UIRunAsync(delegate
                {
                    // Under the lock, the null check catches a panel destroyed between queuing and
                    // running.
                    lock (this)
                    {
                        if (_ZoomView != null)
                        {
                            _ZoomView.Value = newV;
                            UIC.Actions.Items.ZoomIn.SetZoom(newV);
                            UpdateValue();
                        }
                    }
                });
            }
        }
        private void _View_SizeChanged(object sender, EventArgs e)
        {
            if (_ZoomView == null)
                return;
            int maxWidth = UIC.Dimentions.ToolBarVolumeMaxWidth;
            // Measured once, on the first size change while still zero.
            if (_ButtonWidthAndSpace == 0)
            {
                _Div = UIC.Dimentions.ToolBarButtonDiv;
                _ButtonWidthAndSpace = _Zoom100Button == null ? 0 : _Zoom100Button.Width + _Zoom100Button.Margin.HorizontalThickness;
            }
            // The zoom view gets the width from its own X to the right edge, minus the button
            // share and right padding, capped. For example, a width of 600 with X 80, button 60
            // and padding 10 gives 450, cut to the cap if the cap is smaller.
            double fullWidth = _MainLayout.Width - _ZoomView.X - _ButtonWidthAndSpace - _MainLayout.Padding.Right;
            if (fullWidth > maxWidth)
                fullWidth = maxWidth;
            _ZoomView.WidthRequest = fullWidth;
        }
        /// <summary>
        /// Nulling _ZoomView under the lock is what later callbacks test to stop touching the view.
        /// </summary>
        public override void OnDestroy()
        {
            lock (this)
            {
                _MainLayout.SizeChanged -= _View_SizeChanged;
                _ZoomView = null;
                base.OnDestroy();
            }
        }

        /// <summary>
        /// Reads the current zoom and shows it as "N%" in the label and as the zoom view's value,
        /// skipped once destroyed.
        /// </summary>
        public void UpdateValue()
        {
            lock (this)
            {

                if (_ZoomView != null)
                {
                    var zoom = UIC.Actions.Items.ZoomIn.GetZoom();
                    if (_Percent != null)
                        _Percent.Text = zoom.ToString() + "%";

                    _ZoomView.Value = zoom;

                }
            }
        }

        public override void UpdateInformation()
        {
            UpdateValue();
        }

        /// <summary>
        /// Returns false while a left menu is active; left and right step the zoom, center resets
        /// it to 100 and escape closes the OSD, each only on key-down, while both press and release
        /// report handled.
        /// </summary>
        public override bool OsdOnKeypress(UIC.Helpers.UICKeyEventArgs args, ref bool ProcessByGui)
        {
            if (!UIC.AppWindows.LeftPanelMode.IsNone(OwnerAppWindow.IUIMainApi_GetMenuMode()))
                return false;

            switch (args.UpdatedKey)
            {
                case MyKeycode.DpadLeft:
                    if (args.bIsDown)
                        ActionsManager._m.Execute(EAction.ZoomDec);
                    return true;

                case MyKeycode.DpadRight:
                    if (args.bIsDown)
                        ActionsManager._m.Execute(EAction.ZoomInc);
                    return true;
                case MyKeycode.Escape:
                    if (args.bIsDown)
                        OwnerAppWindow.OSD.IOSDPanelOwner_Close();
                    return true;
                case MyKeycode.DpadCenter:
                    if (args.bIsDown)
                        UIC.Actions.Items.ZoomIn.SetZoom(100);
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Same reset to 100 as the center key.
        /// </summary>
        void zoom100_Click()
        {
            UIC.Actions.Items.ZoomIn.SetZoom(100);
        }
    }
}
