using System;
using FrameworkConverter;
using PriroRel.MyViews;
using ProgSharedRes;
using UIC;
using UIC.Actions;
using UIC.Helpers;
using UIC.UIElemetModels;
using Xamarin.Forms;

namespace PriroRel.MainForm
{
    /// <summary>
    /// Keypad hint showing digits 0 to 9 with their letters, laid out like a remote control.
    /// </summary>
    class RcNumberToolTipPanel 
    {
        FrameBorder _MainFrame = new FrameBorder();
        GradientStackLayout2 _MainParent = new GradientStackLayout2(false, false);

        public ViewContainer Container;

        public View Create()
        {

            _MainFrame.BackgroundColor = MyColors.Transparent;
            // Aligned to the side where the menu is shown.
            _MainFrame.HorizontalOptions = Options.RightMenuMode ? LayoutOptions.End : LayoutOptions.Start;
            _MainFrame.Margin = new Thickness(0);

            _MainParent.HorizontalOptions = LayoutOptions.Fill;
            _MainParent.SetBackgroundType(MyViews.NativeGradientBackground.EBackgroundType.OSD, false);
            _MainParent.Padding = new Thickness(Dimentions.ButtonsDiv);

            Grid subMainView = new Grid();
            for (int i = 0; i < 4; i++)
                subMainView.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(Dimentions.Font_ExtraLarge, GridUnitType.Absolute) });

            for (int i = 0; i < 3; i++)
                subMainView.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(Dimentions.TextBoxShortWidth, GridUnitType.Absolute) });

            // Grid is 3 columns by 4 rows; digits fill it row by row, so i=5 lands at column 2,
            // row 1.
            for (int i = 0; i < 10; i++)
            {
                int xx = i % 3;
                int yy = i / 3;
                // Only 9 reaches row 3; shifting it one column centres it under 6 and 7 like a
                // phone keypad.
                if (yy == 3)
                    xx++;

                FrameBorder cell = new FrameBorder();
                cell.Padding = new Thickness(0, 0, 0, 0);
                cell.Margin = new Thickness(0);
                cell.BackgroundColor = MyColors.Transparent;
                cell.HorizontalOptions = LayoutOptions.FillAndExpand;
                cell.SetCornerRadius(3);

                cell.BackgroundColor = MyColors.ButtonBackColor;

                StackLayout find = new StackLayout();
                find.Margin = new Thickness(Dimentions.ButtonsDiv / 2);
                find.Padding = new Thickness(Dimentions.LeftRightBorder);
                find.Orientation = StackOrientation.Horizontal;
                find.HorizontalOptions = LayoutOptions.Center;

                CaptionLabel label1 = new CaptionLabel() { Text = i.ToString() };
                find.Children.Add(label1);

                String txt;
                DescriptionLabel label2 = new DescriptionLabel();
                label2.TextColor = MyColors.MainColor;
                label2.VerticalOptions = LayoutOptions.End;
                txt = RcNumberTextBoxHelper.g_DigitKeyLetters[(MyKeycode)(MyKeycode.KEY_0 + i)];
                // For 9 on the bottom row the first character is dropped and spaces are shown as
                // underscores so they stay visible.
                if (yy == 3)
                    txt = txt.Substring(1).Replace(' ', '_');
                label2.Text = txt;
                find.Children.Add(label2);

                cell.Content = find;

                FrameworkConverter.FrameworkConverter.GridAdd(subMainView, cell, xx, yy);
            }


            _MainParent.Add(subMainView);

            DescriptionLabel label3 = new DescriptionLabel();
            label3.Text = CPC.Loc.g.GetString("Long 0 for switch");
            _MainParent.Add(label3);

            _MainFrame.Content = _MainParent.Root2;

            return _MainFrame;

        }

        /// <summary>
        /// Hands the frame to the caller and drops the reference; Create must not be used again
        /// afterwards.
        /// </summary>
        public View PopLastView()
        {
            FrameBorder ret = _MainFrame;
            _MainFrame = null;
            return ret;
        }


    }
}
