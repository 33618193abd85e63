/*
 * Tests start the app through Host at a given window size with channel description strings, then
 * read back the absolute bounds of the "picture" view, the zoom value and the picture-in-picture
 * frame. The picture-in-picture tests turn on GlobalCPC.bSupportMultiChannel2 through
 * StartWithPip, and Dispose turns it off again after each test. Tests call Host.Settle after a
 * state change and before reading layout or selection.
 */
using System.Linq;
using CPC.Customization;
using PriroRel.PlaybackUI;
using UIC.Actions.Items;
using Xamarin.Forms;
using Xunit;

namespace PriroRel.Tests
{
	public class TvPlaybackPanelTests : System.IDisposable
	{
		static Rectangle Picture(App app)
		{
			return Host.AbsBounds(Host.Find(app.MainPage, "picture"));
		}

		/// <summary>The surface is laid out in whole pixels, rounded down.</summary>
		static void AssertNear(Rectangle expected, Rectangle actual)
		{
			Assert.InRange(actual.X - expected.X, -1, 1);
			Assert.InRange(actual.Y - expected.Y, -1, 1);
			// Size may come out up to 2 smaller but never larger, since both edges can be rounded
			// down.
			Assert.InRange(actual.Width - expected.Width, -2, 0);
			Assert.InRange(actual.Height - expected.Height, -2, 0);
		}

		[Fact]
		public void WidePictureIsFittedAndCentredInA4x3VideoArea()
		{
			// The side menu takes 360 of 1320, so the video area is 960x720.
			App app = Host.Start(1320, 720, "channel 1 DVB 1920x1080 100 - One");
			// 1920x1080 scaled by 0.5 fills the 960 width as 960x540; centring leaves (720-540)/2
			// = 90 above, and the 360 side menu shifts x.
			AssertNear(new Rectangle(360, 90, 960, 540), Picture(app));
		}

		[Fact]
		public void ChannelZoomCountsOnlyFrom1To999()
		{
			App app = Host.Start(1320, 720, "channel 1 DVB 720x576/4:3 999 - A", "channel 2 DVB 720x576/4:3 1000 - B", "channel 3 DVB 720x576/4:3 0 - C");
			Assert.Equal(999, ZoomIn.GetZoom());
			CPC.Engines.CurrentChannelStore.UI_SetChannelByNumber(2);
			Host.Settle(app);
			// Out-of-range 1000 falls back to 100; at that zoom a 4:3 picture exactly fills the
			// 960x720 area.
			Assert.Equal(100, ZoomIn.GetZoom());
			AssertNear(new Rectangle(360, 0, 960, 720), Picture(app));
			CPC.Engines.CurrentChannelStore.UI_SetChannelByNumber(3);
			Host.Settle(app);
			Assert.Equal(100, ZoomIn.GetZoom());
		}

		[Fact]
		public void PortraitPictureSitsUnderTheToolbar()
		{
			App app = Host.Start(720, 1280, "channel 1 FILE 1920x700 100 - Wide");
			Rectangle r = Picture(app);
			Assert.Equal(OSD.OSDToolbar.FixHeight, r.Y);
			Assert.Equal(720, r.Width);
		}

		public void Dispose()
		{
			// Resets the flag set by StartWithPip so following tests run with a single graph.
			GlobalCPC.bSupportMultiChannel2 = false;
		}

		/// <summary>Starts with more than one graph allowed and opens the picture-in-picture panel of graph 1.</summary>
		static TvPlaybackPanel StartWithPip(string channel, out App app)
		{
			GlobalCPC.bSupportMultiChannel2 = true;
			app = Host.Start(1280, 720, channel);
			TvPlaybackPanel pip = new TvPlaybackPanel(app.MainWindow);
			pip.Create(new BaseEngine.GraphID { Index = 1 }, 1);
			return pip;
		}

		/// <summary>
		/// The last FrameBorder added to RootLayout is taken as the picture-in-picture frame.
		/// </summary>
		static FrameworkConverter.FrameBorder PipFrame(App app) => ((Grid)Host.Find(app.MainPage, "RootLayout")).Children.OfType<FrameworkConverter.FrameBorder>().Last();

		[Fact]
		public void PipWindowTakesClicksInsideItsFrameOnly()
		{
			TvPlaybackPanel pip = StartWithPip("channel 1 DVB 1920x1080 100 rec One", out App app);
			Host.Settle(app);
			// A quarter of the window wide at the video area's top right corner, red while recording.
			var frame = PipFrame(app);
			Assert.Equal(1280, frame.Bounds.Right);
			Assert.Equal(0, frame.Bounds.Top);
			// A quarter of 1280 is 320, with 2 pixels of slack.
			Assert.InRange(frame.Width, 320, 322);
			Assert.Equal(ProgSharedRes.MyColors.Red, frame.BorderColor);
			// (500,300) lies left of the frame, which spans about 960 to 1280; (1100,90) lies
			// inside it and selects graph 1.
			Assert.False(pip.TryPipWindowClick(500, 300, false));
			Assert.True(pip.TryPipWindowClick(1100, 90, false));
			Host.Settle(app);
			Assert.Equal(1, CPC.Engines.ProgEngine.EnginePlatformApiCPCImp.g_DefaultEnginePlatformApi.SelectedGraph.Index);
		}

		[Fact]
		public void EngineReconnectReplacesTheSurfaceAndItsRemovalLeavesNone()
		{
			TvPlaybackPanel pip = StartWithPip("channel 1 DVB 1920x1080 100 - One", out App app);
			Grid place = (Grid)Host.Find(PipFrame(app), "pv");
			View first = Assert.Single(place.Children);
			// A reconnect must replace the single surface rather than add a second one.
			pip.IVideoPanelOfPlayer_OnPlayerEngineConnect(BaseEngine.EVideoPanelOfPlayerType.Default, null);
			View surface = Assert.Single(place.Children);
			Assert.NotSame(first, surface);
			pip.IVideoPanelOfPlayer_OnPlayerEngineDisconnect_RemoveView(surface);
			Assert.Empty(place.Children);
		}
	}
}
