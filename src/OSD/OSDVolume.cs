/*
 * Shows a bottom OSD panel with the volume control: CreateView builds a horizontal row holding an
 * inner fixed-width row that VolumeControlHelper fills. While no left menu is open, left and right
 * keys lower or raise the volume, center toggles mute and escape closes the OSD. OnDestroy
 * releases the helper once and clears it.
 */
using CPC.Customization;
using CPC.Customization.Win;
using CPC.Utils;
using PriroRel.Code;
using System;
using System.Linq;
using UIC.Actions;
using UIC.Helpers;
using Xamarin.Forms;

namespace PriroRel.OSD
{
    class OSDVolume : BaseUIBottomPanel
    {
        Xamarin.Forms.StackLayout _MainLayout = new Xamarin.Forms.StackLayout();
        Xamarin.Forms.StackLayout _VolemeLayout = new Xamarin.Forms.StackLayout();
        private PriroRel.OSD.ChannelInfo.VolumeControlHelper _VolumeHelper;

        public OSDVolume(UIC.AppWindows.AppWindow o) : base(o)
        {
        }

        public override View CreateView()
        {
            // Uniform padding is the larger of LeftRightBorder and
            // FTVDisplayState.RoundConterRarius.
            _MainLayout.Padding = new Thickness(Math.Max(UIC.Dimentions.LeftRightBorder, FTVDisplayState.RoundConterRarius));
            _MainLayout.Orientation = StackOrientation.Horizontal;

            _VolemeLayout.WidthRequest = UIC.Dimentions.ToolBarVolumeMaxWidth;
            _VolemeLayout.Orientation = StackOrientation.Horizontal;
            _VolemeLayout.VerticalOptions = LayoutOptions.Center;
            _VolemeLayout.Spacing = UIC.Dimentions.ToolBarButtonDiv;
            // The helper is given the inner row and builds the volume views in it.
            _VolumeHelper = new PriroRel.OSD.ChannelInfo.VolumeControlHelper(OwnerAppWindow, _VolemeLayout);
            _MainLayout.Children.Add(_VolemeLayout);

            // The volume block is centered unless this option keeps it at the start of the row.
            if (!Manager.Current.GetDefault_BoolValue(BaseCustom.EBool.VolumeDescriptionLeftAlign))
                _VolemeLayout.HorizontalOptions = LayoutOptions.CenterAndExpand;

            return _MainLayout;
        }




        public override void OnDestroy()
        {
            base.OnDestroy();
            if (_VolumeHelper != null)
            {
                _VolumeHelper.OnDestroy();
                _VolumeHelper = null;
            }
        }

        public override void UpdateInformation()
        {
        }

        /// <summary>
        /// Returns false, leaving the key unhandled, whenever a left menu mode is active. Handled
        /// keys return true on both press and release but act only on key-down, so a release does
        /// not fall through to other handlers.
        /// </summary>
        public override bool OsdOnKeypress(UICKeyEventArgs args, ref bool ProcessByGui)
        {
            if (!UIC.AppWindows.LeftPanelMode.IsNone(OwnerAppWindow.IUIMainApi_GetMenuMode()))
                return false;

            switch (args.UpdatedKey)
            {
                case MyKeycode.DpadLeft:
                    if (args.bIsDown)
                        ActionsManager._m.Execute(EAction.CallVolumeDec);
                    return true;

                case MyKeycode.DpadRight:
                    if (args.bIsDown)
                        ActionsManager._m.Execute(EAction.CallVolumeInc);
                    return true;
                case MyKeycode.Escape:
                    if (args.bIsDown)
                        OwnerAppWindow.OSD.IOSDPanelOwner_Close();
                    return true;


                case MyKeycode.DpadCenter:
                    if (args.bIsDown)
                        ActionsManager._m.Execute(EAction.OSD_Volume_Mute);
                    return true;
                default:
                    return false;
            }
        }
    }
}
