/*
 * Checks the volume and zoom panels shown at the bottom of the screen and the toolbar shown with
 * them at the top. Actions run through ActionsManager, and keys go in as a press and a release
 * followed by Host.Settle. The resulting level is read back from the device data or from
 * ZoomIn.GetZoom. The toolbar tests resize the window and check which items stay visible as its
 * width shrinks.
 */
using System.Linq;
using UIC.Actions;
using UIC.Helpers;
using Xamarin.Forms;
using Xunit;

namespace PriroRel.Tests
{
	public class OsdPanelsTests
	{
		static void Key(App app, MyKeycode k)
		{
			app.MainWindow.OnKeyPress(new UICKeyEventArgs(k, true));
			app.MainWindow.OnKeyPress(new UICKeyEventArgs(k, false));
			Host.Settle(app);
		}

		[Fact]
		public void VolumeOsdStepsMutesAndClosesByKeys()
		{
			App app = Host.Start(1280, 720);
			Assert.True(ActionsManager._m.Execute(EAction.CallVolumeInc));
			Host.Settle(app);
			Assert.IsType<OSD.OSDVolume>(app.MainWindow.OSD.BottomPanel);
			Assert.IsType<OSD.OSDToolbar>(app.MainWindow.OSD.TopPanel);
			// The device volume starts at 50, and each step adds 5.
			Assert.Equal(55, Stubs.TvDevice.Current.Volume);
			// Unless the build keeps it at the left, the volume block stands centred.
			Assert.Equal(LayoutAlignment.Center, ((View)Host.Find(app.MainWindow.OSD.CurrentView, "VolumeLevel").Parent).HorizontalOptions.Alignment);
			Key(app, MyKeycode.DpadRight);
			Key(app, MyKeycode.DpadRight);
			Key(app, MyKeycode.DpadLeft);
			// Right, Right, Left move 55 to 60, then 65, then back to 60.
			Assert.Equal(60, Stubs.TvDevice.Current.Volume);
			Assert.Equal("60%", ((Label)Host.Find(app.MainWindow.OSD.CurrentView, "VolumeLevel")).Text);
			// Center toggles mute, and the level label shows Mute in place of the percentage.
			Key(app, MyKeycode.DpadCenter);
			Assert.True(Stubs.TvDevice.Current.Mute);
			Assert.Equal("Mute", ((Label)Host.Find(app.MainWindow.OSD.CurrentView, "VolumeLevel")).Text);
			Key(app, MyKeycode.Escape);
			Assert.Null(app.MainWindow.OSD.BottomPanel);
			Assert.True(app.MainWindow.OSD.IsNoneOrSubtitles);
			Assert.Null(Host.Find(app.MainPage, "OSDToolbar"));
			// With the panels gone, the window no longer takes the Right key.
			Assert.False(app.MainWindow.OnKeyPress(new UICKeyEventArgs(MyKeycode.DpadRight, true)));
		}

		[Fact]
		public void VolumeLevelStaysWithinRange()
		{
			App app = Host.Start(1280, 720);
			// Twelve steps of 5 from 50 would reach 110, but the level stops at 100; twenty-five
			// steps down would go below 0, and it stops at 0.
			for (int i = 0; i < 12; i++)
				ActionsManager._m.Execute(EAction.CallVolumeInc);
			Assert.Equal(100, Stubs.TvDevice.Current.Volume);
			for (int i = 0; i < 25; i++)
				ActionsManager._m.Execute(EAction.CallVolumeDec);
			Assert.Equal(0, Stubs.TvDevice.Current.Volume);
		}

		[Fact]
		public void ToolbarDropsLowestPriorityItemsFirstWhenNarrow()
		{
			// Landscape: the video, and so the toolbar, takes two thirds of the width.
			App app = Host.Start(1280, 720);
			ActionsManager._m.Execute(EAction.CallVolumeInc);
			Host.Settle(app);
			string[] all = { "TopButtonChannelContextMenu", "VodOsdToolbarTopButtonBackButton", "TopButtonRightDescription", "TopPanelVolumeView", "TopButtonLock" };
			Assert.All(all, id => Assert.True(Host.Find(app.MainPage, id).IsVisible));

			Host.Resize(app, 525, 400);
			Host.Settle(app);
			// The toolbar is two thirds of the 525 wide window, 350. At that width the lock is the
			// first item dropped, while the volume view remains.
			Assert.Equal(350, Host.Find(app.MainPage, "OSDToolbar").Width);
			Assert.False(Host.Find(app.MainPage, "TopButtonLock").IsVisible);
			Assert.True(Host.Find(app.MainPage, "TopPanelVolumeView").IsVisible);

			Host.Resize(app, 300, 200);
			Host.Settle(app);
			// At 300 wide the volume view goes as well, while the description and context menu
			// buttons are kept.
			Assert.False(Host.Find(app.MainPage, "TopPanelVolumeView").IsVisible);
			Assert.False(Host.Find(app.MainPage, "TopButtonLock").IsVisible);
			Assert.True(Host.Find(app.MainPage, "TopButtonRightDescription").IsVisible);
			Assert.True(Host.Find(app.MainPage, "TopButtonChannelContextMenu").IsVisible);
		}

		[Fact]
		public void ToolbarVolumeGoesBeforeDescriptionOnWhiteVideo()
		{
			// A toolbar of 276: after the context menu and back button, room for the volume or the
			// description button, not both.
			App app = Host.Start(414, 300);
			ActionsManager._m.Execute(EAction.CallVolumeInc);
			Host.Settle(app);
			// 414 × 2 / 3 = 276.
			Assert.Equal(276, Host.Find(app.MainPage, "OSDToolbar").Width);
			Assert.True(Host.Find(app.MainPage, "TopButtonRightDescription").IsVisible);
			Assert.False(Host.Find(app.MainPage, "TopPanelVolumeView").IsVisible);
			Key(app, MyKeycode.Escape);

			// In LiveWhite mode the priority swaps: the volume view takes the place and the
			// description button is dropped.
			app.MainWindow.VideoPanelManager.SetMode(UIC.AppWindows.EVideoPanelMode.LiveWhite);
			ActionsManager._m.Execute(EAction.CallVolumeInc);
			Host.Settle(app);
			Assert.False(Host.Find(app.MainPage, "TopButtonRightDescription").IsVisible);
			Assert.True(Host.Find(app.MainPage, "TopPanelVolumeView").IsVisible);
		}

		[Fact]
		public void ZoomOsdStepsResetsAndFollowsSlider()
		{
			App app = Host.Start(1280, 720);
			ActionsManager._m.Execute(EAction.ZoomInc);
			Host.Settle(app);
			Assert.IsType<OSD.OSDZoom>(app.MainWindow.OSD.BottomPanel);
			// Each zoom step adds 5 to the default of 100.
			Assert.Equal(105, UIC.Actions.Items.ZoomIn.GetZoom());
			Key(app, MyKeycode.DpadRight);
			Assert.Equal(110, UIC.Actions.Items.ZoomIn.GetZoom());
			Assert.Contains("110%", ((Label)app.MainWindow.OSD.CurrentView.LogicalChildren.OfType<Label>().First()).Text);
			// Center resets the zoom to 100, and a touch at the middle of the slider then sets
			// 225.
			Key(app, MyKeycode.DpadCenter);
			Assert.Equal(100, UIC.Actions.Items.ZoomIn.GetZoom());
			((MyViews.ZoomCustomView)Host.Find(app.MainWindow.OSD.CurrentView, "ZoomView")).Touch(0.5);
			Host.Settle(app);
			Assert.Equal(225, UIC.Actions.Items.ZoomIn.GetZoom());
		}

		[Fact]
		public void ZoomStaysWithinBounds()
		{
			App app = Host.Start(1280, 720);
			// After eighty steps either way, the value stops at ZoomMax and at ZoomMin instead of
			// running past them.
			for (int i = 0; i < 80; i++)
				ActionsManager._m.Execute(EAction.ZoomInc);
			Assert.Equal(UIC.Actions.Items.ZoomIn.ZoomMax, UIC.Actions.Items.ZoomIn.GetZoom());
			for (int i = 0; i < 80; i++)
				ActionsManager._m.Execute(EAction.ZoomDec);
			Assert.Equal(UIC.Actions.Items.ZoomIn.ZoomMin, UIC.Actions.Items.ZoomIn.GetZoom());
		}
	}
}
