/*
 * Builds a keypad-style hint panel for the remote control number keys. Create lays the digits 0 to
 * 9 out in a 3-column grid, with each digit's letters from
 * RcNumberTextBoxHelper.g_DigitKeyLetters, and adds a localized hint below the grid. PopLastView
 * hands the outer frame to the caller and clears the field.
 */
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
    class RcNumberToolTipPanel 
    {
        FrameBorder _MainFrame = new FrameBorder();
        GradientStackLayout2 _MainParent = new GradientStackLayout2(false, false);

        public ViewContainer Container;

        public View Create()
        {

            _MainFrame.BackgroundColor = MyColors.Transparent;
            // The panel sits on the side the menu uses: right in right-menu mode, left otherwise.
            _MainFrame.HorizontalOptions = Options.RightMenuMode ? LayoutOptions.End : LayoutOptions.Start;
            _MainFrame.Margin = new Thickness(0);

            _MainParent.HorizontalOptions = LayoutOptions.Fill;
            _MainParent.SetBackgroundType(MyViews.NativeGradientBackground.EBackgroundType.OSD, false);
            _MainParent.Padding = new Thickness(Dimentions.ButtonsDiv);

            Grid subMainView = new Grid();
            // Four rows of fixed height and three columns of fixed width: digits 0–8 fill rows
            // 0–2, and 9 alone sits in row 3.
            for (int i = 0; i < 4; i++)
                subMainView.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(Dimentions.Font_ExtraLarge, GridUnitType.Absolute) });

            for (int i = 0; i < 3; i++)
                subMainView.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(Dimentions.TextBoxShortWidth, GridUnitType.Absolute) });

            for (int i = 0; i < 10; i++)
            {
                // i = 5 gives column 2 and row 1, and i = 9 gives column 0 and row 3 before the
                // shift below.
                int column = i % 3;
                int row = i / 3;
                // Only 9 reaches row 3; shifting it one column puts it in the middle column, under
                // 7.
                if (row == 3)
                    column++;

                FrameBorder cell = new FrameBorder();
                cell.Padding = new Thickness(0, 0, 0, 0);
                cell.Margin = new Thickness(0);
                cell.BackgroundColor = MyColors.Transparent;
                cell.HorizontalOptions = LayoutOptions.FillAndExpand;
                cell.SetCornerRadius(3);

                cell.BackgroundColor = MyColors.ButtonBackColor;

                StackLayout cellContent = new StackLayout();
                cellContent.Margin = new Thickness(Dimentions.ButtonsDiv / 2);
                cellContent.Padding = new Thickness(Dimentions.LeftRightBorder);
                cellContent.Orientation = StackOrientation.Horizontal;
                cellContent.HorizontalOptions = LayoutOptions.Center;

                CaptionLabel digitLabel = new CaptionLabel() { Text = i.ToString() };
                cellContent.Children.Add(digitLabel);

                String letters;
                DescriptionLabel lettersLabel = new DescriptionLabel();
                lettersLabel.TextColor = MyColors.MainColor;
                lettersLabel.VerticalOptions = LayoutOptions.End;
                // Indexing from KEY_0 relies on the ten digit key codes being consecutive.
                letters = RcNumberTextBoxHelper.g_DigitKeyLetters[MyKeycode.KEY_0 + i];
                if (row == 3)
                    letters = letters.Substring(1).Replace(' ', '_');
                lettersLabel.Text = letters;
                cellContent.Children.Add(lettersLabel);

                cell.Content = cellContent;

                FrameworkConverter.FrameworkConverter.GridAdd(subMainView, cell, column, row);
            }


            _MainParent.Add(subMainView);

            DescriptionLabel hintLabel = new DescriptionLabel();
            hintLabel.Text = CPC.Loc.g.GetString("Long 0 for switch");
            _MainParent.Add(hintLabel);

            _MainFrame.Content = _MainParent.Root2;

            return _MainFrame;

        }

        public View PopLastView()
        {
            FrameBorder ret = _MainFrame;
            // Ownership passes to the caller, and a second call returns null.
            _MainFrame = null;
            return ret;
        }


    }
}
