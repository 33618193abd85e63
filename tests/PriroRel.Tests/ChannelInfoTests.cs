/*
 * Checks the channel information panel that shows after a channel number is typed: caption,
 * transponder, now and next guide lines, progress, the format or error line, and how many lines
 * fit. Each test starts the program on one four-channel data set built around the current time,
 * presses keys through the main window, and reads the panel's views once Host.Settle has run the
 * queued work. Channel 1 carries three events, channel 3 an error record and channel 4 a length
 * record, while channel 2 has no transponder record.
 */
using System;
using System.Linq;
using PriroRel.OSD.ChannelInfo;
using UIC.Helpers;
using UIC.OSD.ChannelInfo;
using Xamarin.Forms;
using Xunit;

namespace PriroRel.Tests
{
	public class ChannelInfoTests
	{
		/// <summary>
		/// Start times are written to the minute, as the data file format requires, relative to
		/// now; At(-30) gives a News event that began half an hour ago.
		/// </summary>
		static string At(int minutes) => DateTime.UtcNow.AddMinutes(minutes).ToString("yyyy-MM-ddTHH:mm");

		static App Start(double w, double h, params string[] extra)
		{
			return Host.Start(w, h, new[] {
				"channel 1 DVB 1920x1080 100 - First HD", "channel 2 HTTP 720x576 100 - Second", "channel 3 DVB 720x576 100 - Broken",
				"channel 4 FILE 1280x720 100 - Holiday", "transponder 1 11766 H 27500", "transponder 3 12188 V 27500", "error 3 No signal", "length 4 90",
				"event 1 " + At(-30) + " 60 News", "event 1 " + At(30) + " 90 Movie", "event 1 " + At(120) + " 30 Night" }.Concat(extra).ToArray());
		}

		/// <summary>
		/// Sends key down then key up. A digit is then confirmed with Center, so the typed number
		/// switches the channel, and the panel is returned after the queued work has run.
		/// </summary>
		static ChannelInfoViews Press(App app, MyKeycode key)
		{
			app.MainWindow.OnKeyPress(new UICKeyEventArgs(key, true));
			app.MainWindow.OnKeyPress(new UICKeyEventArgs(key, false));
			if (key >= MyKeycode.KEY_0 && key <= MyKeycode.KEY_9)
				Press(app, MyKeycode.DpadCenter);
			Host.Settle(app);
			return app.MainWindow.OSD.ChannelInfoViews;
		}

		[Fact]
		public void ChannelSwitchShowsCaptionNowNextAndProgress()
		{
			App app = Start(1280, 720);
			ChannelInfoViews v = Press(app, MyKeycode.KEY_1);
			Assert.Same(v.Zones.RootView, app.MainWindow.OSD.CurrentView);
			Assert.Equal("1. First HD", v._ChannelCaptionText.Text);
			Assert.Equal("11766 H 27500", v._TransponderText.Text);
			Assert.EndsWith(" News", v._CurrentEpgCaption.Text);
			Assert.EndsWith(" Movie", v._NextEpgCaption.Text);
			Assert.EndsWith(" Night", v._NextAfterNextEpgCaption.Text);
			Assert.True(v._EpgDurationFrame.IsVisible);
			// News runs for 60 minutes from 30 minutes ago, so about half of it has played; the
			// range allows for the seconds At cuts off and for the time the test takes.
			Assert.InRange(v._CurrentEpgProgressBar.Value100, 49, 51);
			// 60 minutes less the 30 already played leaves 30.
			Assert.Equal("30 min", v._EpgDurationLeftTextView.Text);
			// With no error, the line shows the video size from the channel's data record.
			Assert.Equal("1920x1080", v._ChFormatOrErrorText.Text);
			Assert.True(v.Zones.bRightPanelVisible);

			Press(app, MyKeycode.Escape);
			Assert.Null(app.MainWindow.OSD.CurrentView);
		}

		[Fact]
		public void ErrorShowsTextAndTryAgainAndHidesGuide()
		{
			App app = Start(1280, 720);
			ChannelInfoViews v = Press(app, MyKeycode.KEY_3);
			// Channel 3's error record replaces the format line and is drawn in the error colour;
			// the guide frame and the right panel are hidden while it shows.
			Assert.Equal("No signal", v._ChFormatOrErrorText.Text);
			Assert.Equal(ProgSharedRes.MyColors.ErrorColor, v._ChFormatOrErrorText.TextColor);
			Assert.True(v._TryAgainButton.IsVisible);
			Assert.False(v._EpgDurationFrame.IsVisible);
			Assert.False(v.Zones.bRightPanelVisible);
			// Switching to a working channel clears the error state on the same views.
			Press(app, MyKeycode.KEY_1);
			Assert.False(v._TryAgainButton.IsVisible);
			Assert.Equal("1920x1080", v._ChFormatOrErrorText.Text);

			// An error that clears while the channel stays gives the line back to the channel's format.
			v = Press(app, MyKeycode.KEY_3);
			// Drops channel 3's error from the device data and raises the playback status event,
			// so the panel redraws without a channel switch.
			Stubs.TvDevice.Current.Errors.Remove(3);
			CPC.Engines.GraphStatus.RaisePlaybackStatusChanged();
			Host.Settle(app);
			Assert.False(v._TryAgainButton.IsVisible);
			Assert.Equal("720x576", v._ChFormatOrErrorText.Text);
			Assert.Equal(ProgSharedRes.MyColors.MainColor, v._ChFormatOrErrorText.TextColor);
		}

		[Fact]
		public void NoTransponderForHttpOrPortrait()
		{
			App app = Start(1280, 720);
			ChannelInfoViews v = Press(app, MyKeycode.KEY_2);
			// Channel 2 is an HTTP channel with no transponder record, so the line is empty.
			Assert.Equal("", v._TransponderText.Text);
			Press(app, MyKeycode.KEY_1);
			Assert.Equal("11766 H 27500", v._TransponderText.Text);
			// In portrait the transponder line stays empty even for channel 1, and the right panel
			// is hidden.
			Host.Resize(app, 720, 1280);
			Press(app, MyKeycode.KEY_1);
			Assert.Equal("", v._TransponderText.Text);
			Assert.False(v.Zones.bRightPanelVisible);
		}

		[Fact]
		public void MaxLinesBySizeAndTwoLinesWithoutGuide()
		{
			App app = Start(1280, 720);
			ChannelInfoViews v = Press(app, MyKeycode.KEY_1);
			// At 720 pixels high the description takes four lines and the next caption three;
			// lower windows cut both, to two at 400 and to one at 340.
			Assert.Equal(4, v._CurrentEpgDescription.MaxLines);
			Assert.Equal(3, v._NextEpgCaption.MaxLines);
			Assert.True(v._NetworkStateOrHintText.IsVisible);
			Host.Resize(app, 1280, 400);
			Assert.Equal(2, v._CurrentEpgDescription.MaxLines);
			Assert.Equal(2, v._NextEpgCaption.MaxLines);
			Host.Resize(app, 1280, 340);
			Assert.Equal(1, v._CurrentEpgDescription.MaxLines);
			Assert.Equal(1, v._NextEpgCaption.MaxLines);
		}

		[Fact]
		public void FileShowsOneLineAndElapsedOfTotal()
		{
			App app = Start(1280, 720);
			ChannelInfoViews v = Press(app, MyKeycode.KEY_4);
			// Channel 4 plays a file, so neither the network hint nor a transponder text is shown.
			Assert.False(v._NetworkStateOrHintText.IsVisible);
			Assert.False(v._TransponderText.IsVisible && v._TransponderText.Text != "");
			// The panel's one-second timer fills the file time.
			for (int i = 0; i < 30 && string.IsNullOrEmpty(v._CurrentEpgDescription.Text); i++)
			{
				// Polls for up to three seconds (30 × 100 ms), settling each time, until the timer
				// has written the description.
				System.Threading.Thread.Sleep(100);
				Host.Settle(app);
			}
			// The length record of 90 minutes shows as 1:30:00; the elapsed part allows for one to
			// three seconds of play.
			Assert.Matches(@"^0:0[1-3] / 1:30:00$", v._CurrentEpgDescription.Text);
			Assert.True(v._CurrentEpgDescription.IsVisible);
		}
	}
}
