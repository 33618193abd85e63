/*
 * Builds and runs the horizontal row of dialog buttons for a left-menu page: OK, Back or Cancel,
 * and up to two custom buttons. AddButtonsPanelToView builds a new right-aligned StackLayout on
 * each call, adds it to the parent group and fills it with the buttons that the context and
 * captions ask for. Each click first offers the button to the owner wrapper's OnDialogButton, and
 * falls back to a standard back navigation on the app window when the owner does not handle it.
 * The localization handler attached in the constructor keeps the back caption current and stays
 * attached until OnDestroy removes it.
 */
using System;
using CPC;
using FrameworkConverter;
using PriroRel.FtvAppWindows;
using PriroRel.MainForm.LeftCaption.Elements;
using PriroRel.MyViews;
using PriroRel.MyViews.Helpers;
using ProgSharedRes;
using UIC;
using UIC.Actions;
using UIC.AppWindows;
using UIC.Helpers;
using UIC.LeftMenuPages;
using UIC.UIElemetModels;
using Xamarin.Forms;

namespace PriroRel.MainForm.LeftMenu
{
    internal class LeftMenuButtonsPanel
    {
        StackLayout _ButtonPanelView;
        TextButtonView _OKButton;
        TextButtonView _BackButton;
        TextButtonView _CustomButton;
        TextButtonView _SecondButton;

        UICLeftMenuFormsWrapper _Owner;
        public AppWindow OwnerAppWindow;
        internal StackLayout ButtonPanelView
        {
            get
            {
                return _ButtonPanelView;
            }
        }

        public LeftMenuButtonsPanel(UICLeftMenuFormsWrapper owner, AppWindow wnd)
        {
            _Owner = owner;
            OwnerAppWindow = wnd;

            // The handler stays attached until OnDestroy removes it, so OnDestroy must be called
            // when the page goes away.
            Loc.OnLocalizationChanged += Loc_OnLocalizationChanged;
        }

        private void Loc_OnLocalizationChanged()
        {
            // No back button exists before the panel is built, or when right-options mode on the
            // main window leaves it out.
            if (_BackButton != null)
                _BackButton.Text = GetBackCaption();
        }

        public void AddButtonsPanelToView(UIC.UIElemetModels.IGroup parentView, LeftMenuPageModelContext context, string caption = null, string customCaption = null, string custom2OrNull = null)
        {
            // The fields are reset first so that FindButtonByID and GetBackCaption only see the
            // buttons of the panel built by this call.
            _CustomButton = null;
            _OKButton = null;
            _SecondButton = null;
            _BackButton = null;
            _ButtonPanelView = new StackLayout()
                    {
                        Orientation = StackOrientation.Horizontal,
                        Margin = new Thickness(0, Dimentions.VerticalDivForButtons, Dimentions.LeftRightBorder, Dimentions.LeftRightBorder),
                        HorizontalOptions = LayoutOptions.EndAndExpand,
                    };
            parentView.AddChild(_ButtonPanelView);

            // Right-options mode on the main window drops the back button and the default OK
            // button.
            bool bRightOpModeForMainWnd = context.bRightOptionsMode && OwnerAppWindow.ID == EAppWnd.MainWnd;
            // The NO_OK_BUTTON caption suppresses OK entirely. Otherwise a null caption gets the
            // localized "Button_OK", except in right-options mode on the main window, where OK
            // appears only when an explicit caption is passed.
            if (caption != LeftMenuPageModelContext.NO_OK_BUTTON)
            {
                if (!bRightOpModeForMainWnd || caption != null)
                {
                    if (caption == null)
                        caption = CPC.Loc.g.GetString("Button_OK");
                    _OKButton = CreateButton(caption, okButton_Click);
                }
            }
            // The back button is created after OK, so GetBackCaption already sees _OKButton and
            // shows Cancel when an OK button exists.
            if (!bRightOpModeForMainWnd)
            {
                _BackButton = CreateButton(GetBackCaption(), backButton_Click);
            }

            // Null or empty custom captions add nothing. Buttons are appended in creation order:
            // OK, Back, custom, then second custom.
            if (!string.IsNullOrEmpty(customCaption))
            {
                _CustomButton = CreateButton(customCaption, customButton_Click);
            }

            if (!string.IsNullOrEmpty(custom2OrNull))
            {
                _SecondButton = CreateButton(custom2OrNull, secondCustomButton_Click);
            }

        }


        private string GetBackCaption()
        {
            // With no OK button, the button only leaves the page, so it reads Back. Next to an OK
            // button it reads Cancel.
            return (_OKButton == null) ? CPC.Loc.g.GetString("Button_Back") : CPC.Loc.g.GetString("Button_Cancel");
        }
        public void OnDestroy()
        {
            Loc.OnLocalizationChanged -= Loc_OnLocalizationChanged;
            _ButtonPanelView = null;
        }
        TextButtonView CreateButton(String caption, Action proc)
        {
            TextButtonView button = new TextButtonView()
            {
                Text = caption
            };
            button._FormsMyControlHelper.Click += proc;
            button.VerticalOptions = new LayoutOptions(LayoutAlignment.Start, false);
            button.Margin = new Thickness(Dimentions.ButtonsDiv, 0, 0, 0);

            // Options.bCyclicMoving is read only when the button is created, so later changes
            // affect only buttons built after them.
            if (Options.bCyclicMoving)
                button._FormsMyControlHelper.MyKeyPress += DownKeyPressProc;

            _ButtonPanelView.Children.Add(button);
            return button;
        }


        /// <summary>
        /// Down on any panel button moves focus to the window's back button on key press. The event
        /// is marked handled on both press and release, so the down key never goes on to other
        /// handlers.
        /// </summary>
        void DownKeyPressProc(object sender, UICKeyEventArgs args, ref bool handled)
        {
            if (args.Key == MyKeycode.DPAD_DOWN)
            {
                if (args.bIsDown)
                {
                    if (OwnerAppWindow.BackButton != null)
                        OwnerAppWindow.BackButton.FocusToBackButton();
                }

                handled = true;
            }
        }


        /// <summary>
        /// CyclicButton maps to the first custom button. Cancel and any other value return null, so
        /// the Set methods below quietly ignore them.
        /// </summary>
        TextButtonView FindButtonByID(EMenuPanelDialogButton btn)
        {

            switch (btn)
            {
                case EMenuPanelDialogButton.Back:
                    return _BackButton;
                case EMenuPanelDialogButton.CyclicButton:
                    return _CustomButton;
                case EMenuPanelDialogButton.SecondButton:
                    return _SecondButton;
                case EMenuPanelDialogButton.Ok:
                    return _OKButton;
                default:
                    return null;
            }
        }
        public void SetButtonText(EMenuPanelDialogButton btn, String text)
        {
            TextButtonView button = FindButtonByID(btn);
            if (button != null)
            {
                button.Text = text;
            }
        }
        public void SetButtonVisible(EMenuPanelDialogButton btn, bool visible)
        {
            TextButtonView button = FindButtonByID(btn);
            if (button != null)
                button.IsVisible = visible;
        }

        protected void SetButtonFocus(EMenuPanelDialogButton btn)
        {
            TextButtonView button = FindButtonByID(btn);
            if (button != null)
                ((AppWindowForms)OwnerAppWindow).FocusManager.DoRequestFocus(button);
        }

        void okButton_Click()
        {
            // When OnDialogButton returns false the owner did not handle the click, and the window
            // navigates back, passing which button closed the page.
            if (!_Owner.OnDialogButton(EMenuPanelDialogButton.Ok, false))
                OwnerAppWindow.IUIMainApi_Back(EBackType.Standard, EMenuPanelDialogButton.Ok);
        }
        void secondCustomButton_Click()
        {
            if (!_Owner.OnDialogButton(EMenuPanelDialogButton.SecondButton, false))
                OwnerAppWindow.IUIMainApi_Back(EBackType.Standard, EMenuPanelDialogButton.SecondButton);
        }
        void customButton_Click()
        {
            if (!_Owner.OnDialogButton(EMenuPanelDialogButton.CyclicButton, false))
                OwnerAppWindow.IUIMainApi_Back(EBackType.Standard, EMenuPanelDialogButton.CyclicButton);
        }
        void backButton_Click()
        {
            // The owner model decides whether this press counts as Cancel or Back. If the owner
            // does not handle it, right-options mode sends the RightOptionsQuitForRCZero command
            // instead of navigating back. This test uses the model's mode flag and not the
            // main-window check made when the buttons were built.
            if (!_Owner.OnDialogButton(_Owner.Model.IsCancelBackButton() ? EMenuPanelDialogButton.Cancel : EMenuPanelDialogButton.Back, false))
            {
                if (_Owner.Model.bRightOptionsMode)
                {
                    OwnerAppWindow.IUIMainApi_SendSimpleCommand(EUICSimpleCommands.RightOptionsQuitForRCZero);
                }
                else
                    OwnerAppWindow.IUIMainApi_Back(EBackType.Standard, EMenuPanelDialogButton.Back);
            }
        }
    }
}
