/*
 * Checks how the main window lays out its panels at start and on resize. It covers the side column
 * in landscape, the row under the video in portrait, the menu place height, the divider, the right
 * description view, resize mode and popups. Most tests start the program at a given size and read
 * positions through Host.AbsBounds, which adds up the offset of each parent.
 */
using PriroRel.FtvAppWindows;
using PriroRel.MainForm;
using PriroRel.PopupDialogs;
using UIC.Layouts;
using Xamarin.Forms;
using Xunit;

namespace PriroRel.Tests
{
	public class StartAndLayoutTests
	{
		static PanelsLayoutManagerForms Layout(App app) => (PanelsLayoutManagerForms)app.MainWindow.PanelsLayout;

		[Fact]
		public void StartOpensMainWindowWithSideMenuPlace()
		{
			App app = Host.Start(1280, 720);
			Assert.IsType<AppWindowForms.WindowPage>(app.MainPage);
			PanelsLayoutManagerForms l = Layout(app);
			Assert.Same(l.RootLayout, ((ContentPage)app.MainPage).Content);
			Assert.Equal(new Rectangle(0, 0, 1280, 720), l.RootLayout.Bounds);
			// The menu place has a real size once the first layout has run.
			Assert.True(l._LeftPanelMenuPlace.Width > 0 && l._LeftPanelMenuPlace.Height > 0);
			// The window's width reaches the device as its display size.
			Assert.Equal(1280, Stubs.TvDevice.Current.DisplayWidthPx);
		}

		[Fact]
		public void LandscapeSideColumnAndPortraitRowUnder16To9Video()
		{
			App app = Host.Start(1280, 720);
			PanelsLayoutManagerForms l = Layout(app);
			Assert.Equal(PanelsLayoutManager.EPLMMode.LandscapeLeftPanel, l.PlmMode);
			Rectangle side = Host.AbsBounds(l._LeftPanel.Root2);
			Assert.Equal(0, side.X);
			Assert.Equal(360, side.Width);
			// The menu place height is the side panel's height less the caption and a 1 pixel
			// divider.
			Assert.Equal(l._LeftPanel.Height - 1 - l.LeftTopCaptionLayout.Height, l.GetLeftPanelMenuPlaceHeight());

			Host.Resize(app, 720, 1280);
			Assert.Equal(PanelsLayoutManager.EPLMMode.PortretLeftPanel, l.PlmMode);
			Assert.True(app.MainWindow.DisplayState.IsPortrait);
			Rectangle area = Host.AbsBounds(l._OsdParentPanel.Root2);
			// In portrait the OSD area starts under a full-width 16:9 video: 720 × 9 / 16 = 405.
			Assert.Equal(720 * 9 / 16.0, area.Y);
			Assert.Equal(720, area.Width);
		}

		[Fact]
		public void MenuPlaceHeightIsMinusOneBeforeLayout()
		{
			Stubs.PlatformHost.Start();
			App app = new App();
			// Before any layout, the menu place height reports -1.
			Assert.Equal(-1, Layout(app).GetLeftPanelMenuPlaceHeight());
		}

		[Fact]
		public void EpgDividerFollowsOsdPanelAndMode()
		{
			App app = Host.Start(1280, 720);
			PanelsLayoutManagerForms l = Layout(app);
			View divider = ((StackLayout)((Grid)l._LeftPanel.Root2).Children[1]).Children[0];
			Assert.True(divider.IsVisible);
			l._OsdParentPanel.Root2.IsVisible = false;
			l.UpdateDivState2(l._OsdParentPanel.Root2);
			Assert.False(divider.IsVisible);
			Host.Settle(app);
			// With the divider hidden, its 1 pixel goes back to the menu place.
			Assert.Equal(l._LeftPanel.Height - l.LeftTopCaptionLayout.Height, l.GetLeftPanelMenuPlaceHeight());
		}

		[Fact]
		public void RightDescriptionViewIsAddedReplacedAndRemoved()
		{
			App app = Host.Start(1280, 720);
			PanelsLayoutManagerForms l = Layout(app);
			int before = l.RootLayout.Children.Count;
			l.SetRightDescriptionView(null);
			Assert.Equal(before, l.RootLayout.Children.Count);
			l.SetRightDescriptionView(new StackLayout());
			// A second view replaces the first, so the root gains only one child.
			l.SetRightDescriptionView(new StackLayout());
			Assert.Equal(before + 1, l.RootLayout.Children.Count);
			Host.Settle(app);
			Rectangle frame = Host.AbsBounds(l.RootLayout.Children[before]);
			// The view ends the border width short of the right edge and starts no further left
			// than the 360 wide side column.
			Assert.Equal(1280 - UIC.Dimentions.LeftRightBorder, frame.Right);
			Assert.True(frame.X >= 360);
			l.SetRightDescriptionView(null);
			Assert.Equal(before, l.RootLayout.Children.Count);
		}

		[Fact]
		public void ResizeModeShowsResizeDividerInLandscapeOnly()
		{
			App app = Host.Start(1280, 720);
			PanelsLayoutManagerForms l = Layout(app);
			l.OnBeginResize(true);
			// Entering resize mode in landscape shows the resize divider.
			Assert.True(l.IsResizeMode && l._ResizeDivFrame.IsVisible);
			// The caption model, if there is one, is told it is in resize.
			Assert.True(app.MainWindow.LeftMenuPanelCaptionModel == null || app.MainWindow.LeftMenuPanelCaptionModel.bInResize);
			l.OnEndResize();
			Assert.False(l.IsResizeMode || l._ResizeDivFrame.IsVisible);

			Host.Resize(app, 720, 1280);
			// In portrait no resize divider is shown.
			l.OnBeginResize(false);
			Assert.False(l._ResizeDivFrame.IsVisible);
			l.OnEndResize();
		}

		[Fact]
		public void PopupIsAddedAboveAllAndRemoved()
		{
			App app = Host.Start(1280, 720);
			PanelsLayoutManagerForms l = Layout(app);
			PopupBaseDialog p = new PopupBaseDialog();
			PopupDialogsManager.Show(app.MainWindow, p);
			Host.Resize(app, 1024, 768);
			// The popup is the last root child, so it is drawn above the rest, and it follows a
			// resize to cover the whole window.
			Assert.Same(p, l.RootLayout.Children[l.RootLayout.Children.Count - 1]);
			Assert.Equal(new Rectangle(0, 0, 1024, 768), p.Bounds);
			PopupDialogsManager.Close(app.MainWindow, p);
			Assert.DoesNotContain(p, l.RootLayout.Children);
		}
	}
}
