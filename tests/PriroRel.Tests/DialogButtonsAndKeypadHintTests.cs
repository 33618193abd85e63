/*
 * Checks the dialog buttons that a side-menu page adds below its views, and the keypad hint shown
 * while a channel number is typed. Page builds a page wrapper in the left menu place whose click
 * handler records each button and returns a chosen value, so a test sees which button ids reach
 * the page. Hint finds the hint as the single FrameBorder among the root layout's children, or
 * null when none is shown. Keys go through the main window as a press followed by a release.
 */
using System.Collections.Generic;
using System.Linq;
using FrameworkConverter;
using PriroRel.FtvAppWindows;
using PriroRel.MainForm;
using PriroRel.MainForm.LeftMenu;
using PriroRel.MyViews;
using PriroRel.UIElements;
using UIC.Helpers;
using UIC.LeftMenuPages;
using Xamarin.Forms;
using Xunit;

namespace PriroRel.Tests
{
	public class DialogButtonsAndKeypadHintTests
	{
		static void Key(App app, MyKeycode key)
		{
			app.MainWindow.OnKeyPress(new UICKeyEventArgs(key, true));
			app.MainWindow.OnKeyPress(new UICKeyEventArgs(key, false));
		}

		static FrameBorder Hint(App app)
		{
			// SingleOrDefault also fails the test if more than one FrameBorder sits at the root.
			return ((PanelsLayoutManagerForms)app.MainWindow.PanelsLayout).RootLayout.Children.OfType<FrameBorder>().SingleOrDefault();
		}

		static List<TextButtonView> Buttons(UICLeftMenuFormsWrapper page)
		{
			return page.ButtonsPanel.ButtonPanelView.Children.Cast<TextButtonView>().ToList();
		}

		/// <summary>A page over a stack, as a side-menu page builds its views.</summary>
		static UICLeftMenuFormsWrapper Page(App app, List<EMenuPanelDialogButton> clicks, bool takes, bool rightOptions = false, string caption = null)
		{
			// The handler records the button id and returns takes, which tells the wrapper whether
			// the page took the click.
			UICLeftMenuFormsWrapper page = new UICLeftMenuFormsWrapper(new LeftMenuPageModelContext { bRightOptionsMode = rightOptions }, (b, k) => { clicks.Add(b); return takes; });
			StackLayout views = new StackLayout();
			((PanelsLayoutManagerForms)app.MainWindow.PanelsLayout)._LeftPanelMenuPlace.Children.Add(views);
			// "Sort" is added after the page's own buttons.
			page.AddDialogButtons(app.MainWindow, new MyStackLayoutGroup(views), caption, "Sort");
			Host.Settle(app);
			return page;
		}

		[Fact]
		public void ClicksGoToThePageAndKeysMoveBetweenButtons()
		{
			App app = Host.Start(1280, 720);
			List<EMenuPanelDialogButton> clicks = new List<EMenuPanelDialogButton>();
			UICLeftMenuFormsWrapper page = Page(app, clicks, true);
			List<TextButtonView> b = Buttons(page);
			Assert.Equal(new[] { "OK", "Cancel", "Sort" }, b.Select(x => x.Text));
			// A direct click records Ok. With focus on OK, two Rights reach Sort, which reports
			// CyclicButton, and one Left then reaches Cancel, which reports Back.
			b[0]._FormsMyControlHelper.DoClick();
			((AppWindowForms)app.MainWindow).FocusManager.DoRequestFocus(b[0]);
			Key(app, MyKeycode.DpadRight);
			Key(app, MyKeycode.DpadRight);
			Key(app, MyKeycode.DpadCenter);
			Key(app, MyKeycode.DpadLeft);
			Key(app, MyKeycode.DpadCenter);
			Assert.Equal(new[] { EMenuPanelDialogButton.Ok, EMenuPanelDialogButton.CyclicButton, EMenuPanelDialogButton.Back }, clicks);
		}

		[Fact]
		public void OptionsPanelOkNotTakenByThePageRunsTheStandardBack()
		{
			App app = Host.Start(1280, 720);
			// Runs the options action and takes the single button in the first stack of the panel
			// content.
			UIC.Actions.ActionsManager._m.Execute(UIC.Actions.EAction.Options);
			Host.Settle(app);
			TextButtonView ok = ((StackLayout)((StackLayout)((PanelsLayoutManagerForms)app.MainWindow.PanelsLayout)._OsdParentPanel.Content).Children[0]).Children.Cast<TextButtonView>().Single();
			Assert.Equal("OK", ok.Text);
			// Clicking OK leaves no video panel mode and removes the panel's content.
			ok._FormsMyControlHelper.DoClick();
			Assert.Equal(UIC.AppWindows.EVideoPanelMode.None, app.MainWindow.VideoPanelManager.VideoPanelMode);
			Assert.Null(((PanelsLayoutManagerForms)app.MainWindow.PanelsLayout)._OsdParentPanel.Content);
		}

		[Fact]
		public void RightOptionsModeShowsNoBackAndOkOnlyWithCaption()
		{
			App app = Host.Start(1280, 720);
			List<EMenuPanelDialogButton> clicks = new List<EMenuPanelDialogButton>();
			// In right options mode no Back or Cancel button appears, and OK appears only when a
			// caption is given; outside that mode the no-OK caption leaves Back and Sort.
			Assert.Equal(new[] { "Sort" }, Buttons(Page(app, clicks, true, true)).Select(x => x.Text));
			Assert.Equal(new[] { "Apply", "Sort" }, Buttons(Page(app, clicks, true, true, "Apply")).Select(x => x.Text));
			Assert.Equal(new[] { "Back", "Sort" }, Buttons(Page(app, clicks, true, false, LeftMenuPageModelContext.NO_OK_BUTTON)).Select(x => x.Text));
		}

		[Fact]
		public void DigitsShowTheKeypadHintAndCenterPlaysTheTypedChannel()
		{
			// Channel 12 exists so that the typed digits 1 then 2 can be played.
			App app = Host.Start(1280, 720, "channel 1 DVB 1920x1080 100 - One", "channel 12 DVB 1920x1080 100 - Twelve");
			Assert.Null(Hint(app));
			Key(app, MyKeycode.KEY_1);
			Host.Settle(app);
			FrameBorder hint = Hint(app);
			Assert.Equal(LayoutOptions.Start, hint.HorizontalOptions);
			// The keypad is the first child of the second child of the hint's grid; each key is a
			// Frame holding a digit label and a letters label.
			Grid keypad = (Grid)((StackLayout)((Grid)hint.Content).Children[1]).Children[0];
			Assert.Equal(10, keypad.Children.Count);
			StackLayout five = (StackLayout)((Frame)keypad.Children[5]).Content;
			// Child 5 holds the digit 5 at column 2, row 1; child 9 holds xyz at column 1, row 3.
			Assert.Equal((2, 1), (Grid.GetColumn(keypad.Children[5]), Grid.GetRow(keypad.Children[5])));
			Assert.Equal(new[] { "5", "jkl" }, five.Children.Select(l => ((Label)l).Text));
			Assert.Equal((1, 3), (Grid.GetColumn(keypad.Children[9]), Grid.GetRow(keypad.Children[9])));
			Assert.Equal("xyz", ((Label)((StackLayout)((Frame)keypad.Children[9]).Content).Children[1]).Text);
			// The hint starts at 360, the right edge of the landscape side column, which is 360
			// wide.
			Assert.Equal(360, Host.AbsBounds(hint).X);

			Key(app, MyKeycode.KEY_2);
			// A second digit reuses the same hint instead of opening another.
			Assert.Same(hint, Hint(app));
			Key(app, MyKeycode.DpadCenter);
			Assert.Null(Hint(app));
			Assert.Equal(12, Stubs.TvDevice.Current.CurrentChannel.Number);

			// Escape drops a typed number without switching, so channel 12 stays.
			Key(app, MyKeycode.KEY_1);
			Key(app, MyKeycode.Escape);
			Assert.Null(Hint(app));
			Assert.Equal(12, Stubs.TvDevice.Current.CurrentChannel.Number);
		}

		[Fact]
		public void InRightMenuModeTheHintSitsBesideTheMenuOnTheRight()
		{
			// RightMenuMode is static and outlives the test, so the finally block sets it back for
			// the tests that follow.
			UIC.Options.RightMenuMode = true;
			try
			{
				App app = Host.Start(1280, 720);
				Key(app, MyKeycode.KEY_3);
				Host.Settle(app);
				FrameBorder hint = Hint(app);
				Assert.Equal(LayoutOptions.End, hint.HorizontalOptions);
				// Aligned to the end, the hint's right edge stops 360 short of the 1280 wide
				// window.
				Assert.Equal(1280 - 360, Host.AbsBounds(hint).Right);
			}
			finally
			{
				UIC.Options.RightMenuMode = false;
			}
		}
	}
}
