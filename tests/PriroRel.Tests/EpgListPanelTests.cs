/*
 * Checks the programme guide panel opened by the SwitchToGuide action. It covers events grouped
 * under day captions, which event is marked and selected on opening, the right-edge marks for
 * archive, recording and reminder, search, and closing by Back and by Menu. Event times are built
 * from Hour, the current UTC hour, so every run places them the same way relative to now.
 * OpenGuide polls because the panel fills its list after it opens, and the tests read the list's
 * items, MarkedItem and SelectedIndex once it has.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PriroRel.MyViews;
using PriroRel.UIEpg;
using ProgSharedRes;
using UIC;
using UIC.Actions;
using UIC.AppWindows;
using UIC.Helpers;
using Xamarin.Forms;
using Xunit;

namespace PriroRel.Tests
{
	public class EpgListPanelTests
	{
		/// <summary>
		/// Dividing and multiplying the ticks by one hour drops the minutes and seconds, so
		/// 14:37:12 becomes 14:00:00 UTC.
		/// </summary>
		static readonly DateTime Hour = new DateTime(DateTime.UtcNow.Ticks / TimeSpan.TicksPerHour * TimeSpan.TicksPerHour, DateTimeKind.Utc);

		static string Event(DateTime utc, int minutes, string title) => $"event 1 {utc:yyyy-MM-ddTHH:mm} {minutes} {title}";

		static void Key(App app, MyKeycode key)
		{
			app.MainWindow.OnKeyPress(new UICKeyEventArgs(key, true));
			app.MainWindow.OnKeyPress(new UICKeyEventArgs(key, false));
		}

		/// <summary>Opens the guide as the action does and waits until the panel has filled its list.</summary>
		static MyListView OpenGuide(App app)
		{
			ActionsManager._m.Execute(EAction.SwitchToGuide);
			Assert.IsType<EpgListPanel>(app.MainWindow.VideoPanelManager.VideoPanel);
			MyListView list = (MyListView)Host.Find(app.MainPage, nameof(MyListView));
			// Waits up to three seconds (60 × 50 ms), settling each time, for ItemsSource to be
			// set.
			for (int i = 0; i < 60 && list.ItemsSource == null; i++)
			{
				System.Threading.Thread.Sleep(50);
				Host.Settle(app);
			}
			Assert.NotNull(list.ItemsSource);
			return list;
		}

		static string Title(object item) => ((EpgEventsListView.EpgEventItemModel)item).GetEvent().Text.Name;

		static List<string> DayCaptions(MyListView list) => list.ItemsSource.Cast<BaseDaysGroupedListView.EpgEventDayModel>().Select(d => d.Caption).ToList();

		/// <summary>
		/// Formats a start in local time, the form in which the day captions are compared.
		/// </summary>
		static string Caption(DateTime utc) => utc.ToLocalTime().ToString("ddd, yyyy MMM d");

		[Fact]
		public void GuideGroupsTheChannelsEventsByDayAndMarksTheRunningOne()
		{
			// Ten in the morning tomorrow, local time, so this event falls on a different caption
			// day from the others.
			DateTime tomorrow = Hour.ToLocalTime().Date.AddDays(1).AddHours(10).ToUniversalTime();
			App app = Host.Start(1280, 720, "channel 1 DVB 1920x1080 100 - One",
				Event(Hour.AddHours(-3), 60, "Past News"), Event(Hour.AddHours(-1), 120, "Running Match"),
				Event(Hour.AddHours(1), 60, "Night Film"), Event(tomorrow, 60, "Morning Show"),
				$"record 1 {Hour.AddHours(1):yyyy-MM-ddTHH:mm} 60", $"remind 1 {tomorrow:yyyy-MM-ddTHH:mm}", "archive 1 24");
			MyListView list = OpenGuide(app);

			// The expected captions are the distinct local days of the four starts, in order.
			List<string> days = new[] { Hour.AddHours(-3), Hour.AddHours(-1), Hour.AddHours(1), tomorrow }.Select(Caption).Distinct().ToList();
			Assert.Equal(days, DayCaptions(list));
			Assert.Equal(new[] { "Past News", "Running Match", "Night Film", "Morning Show" }, list._Items.Select(Title));
			// Running Match spans from an hour ago to an hour ahead, so it is the running event,
			// marked and selected at index 1.
			Assert.Equal("Running Match", Title(list.MarkedItem));
			Assert.Equal(1, list.SelectedIndex);

			Color[] marks = list._Items.Cast<EpgEventsListView.EpgEventItemModel>().Select(m => m.RightMarkColor).ToArray();
			// Past News ended within the 24 archive hours and gets the archive mark. The running
			// event gets no mark, Night Film carries the record task and Morning Show the
			// reminder.
			Assert.Equal(new[] { MyColors.epg_archive_mark_color, MyColors.Transparent, MyColors.epg_list_record_mark_color, MyColors.epg_list_reminder_mark_color }, marks);
		}

		[Fact]
		public void OpeningSelectsTheNextEventInAGapAndTheNearestEdgeOutsideTheGuide()
		{
			App app = Host.Start(1280, 720, "channel 1 DVB 1920x1080 100 - One",
				Event(Hour.AddHours(-3), 60, "Before"), Event(Hour.AddHours(2), 60, "After"), Event(Hour.AddHours(3), 60, "Last"));
			// Now falls in the gap between Before and After, so the next event, After, is
			// selected.
			Assert.Equal(1, OpenGuide(app).SelectedIndex);

			// A first event that crosses midnight stands under its own start day only.
			DateTime lateEvening = Hour.ToLocalTime().Date.AddDays(1).AddHours(23).AddMinutes(30).ToUniversalTime();
			// Both events lie ahead, so the first is selected. Late runs from 23:30 tomorrow past
			// midnight, and there is still one caption for each start day.
			app = Host.Start(1280, 720, "channel 1 DVB 1920x1080 100 - One",
				Event(lateEvening, 60, "Late"), Event(lateEvening.AddHours(10), 60, "Next Day"));
			MyListView list = OpenGuide(app);
			Assert.Equal(0, list.SelectedIndex);
			Assert.Equal(new[] { Caption(lateEvening), Caption(lateEvening.AddHours(10)) }, DayCaptions(list));

			app = Host.Start(1280, 720, "channel 1 DVB 1920x1080 100 - One",
				Event(Hour.AddHours(-5), 60, "Old"), Event(Hour.AddHours(-3), 60, "Older End"));
			// Both events are over, so the last one is selected.
			Assert.Equal(1, OpenGuide(app).SelectedIndex);
		}

		[Fact]
		public void SearchTextMarksTheFirstMatchingTitleAndBackLeavesSearchBeforeTheGuide()
		{
			App app = Host.Start(1280, 720, "channel 1 DVB 1920x1080 100 - One",
				Event(Hour.AddHours(-1), 120, "News"), Event(Hour.AddHours(1), 60, "Big Film"), Event(Hour.AddHours(2), 60, "Film Two"));
			MyListView list = OpenGuide(app);

			// Right then Center make the SearchText entry visible.
			Key(app, MyKeycode.DpadRight);
			Key(app, MyKeycode.DpadCenter);
			Entry search = (Entry)Host.Find(app.MainPage, "SearchText");
			Assert.True(search.IsVisible);
			search.Text = "film";
			Host.Settle(app);
			// "film" matches both Big Film and Film Two, whatever the case; the first match in
			// list order is marked.
			Assert.Equal("Big Film", Title(list.MarkedItem));

			// The first Back only closes the search; the second closes the guide.
			Key(app, MyKeycode.Back);
			Assert.False(search.IsVisible);
			Assert.IsType<EpgListPanel>(app.MainWindow.VideoPanelManager.VideoPanel);
			Key(app, MyKeycode.Back);
			Assert.Null(app.MainWindow.VideoPanelManager.VideoPanel);

			// Closed before it fills, the guide leaves its list alone.
			ActionsManager._m.Execute(EAction.SwitchToGuide);
			list = (MyListView)Host.Find(app.MainPage, nameof(MyListView));
			Key(app, MyKeycode.Back);
			Assert.Null(app.MainWindow.VideoPanelManager.VideoPanel);
			// The 700 ms wait lets any pending fill run, and the list stays without items.
			System.Threading.Thread.Sleep(700);
			Host.Settle(app);
			Assert.Null(list.ItemsSource);
		}

		[Fact]
		public void MenuOpensTheGridMenuAndASecondMenuClosesTheGuide()
		{
			App app = Host.Start(1280, 720, "channel 1 DVB 1920x1080 100 - One", Event(Hour, 60, "News"));
			OpenGuide(app);
			Key(app, MyKeycode.Menu);
			// Menu from the guide switches the menu to the EPG list while the guide stays open; a
			// second Menu closes the guide.
			Assert.Equal(ELeftPanelMode.EPG_LIST, app.MainWindow.IUIMainApi_GetMenuMode());
			Assert.IsType<EpgListPanel>(app.MainWindow.VideoPanelManager.VideoPanel);
			Key(app, MyKeycode.Menu);
			Assert.Null(app.MainWindow.VideoPanelManager.VideoPanel);
		}

		[Fact]
		public void ChannelWithoutEventsShowsTheEmptyRow()
		{
			// Channel 1 plays first and has no events, so its list shows one ungrouped empty row.
			App app = Host.Start(1280, 720, "channel 1 DVB 1920x1080 100 - One", "channel 2 DVB 1920x1080 100 - Two", "event 2 2026-12-23T20:00 60 Elsewhere");
			MyListView list = OpenGuide(app);
			Assert.False(list.IsGroupingEnabled);
			Assert.Equal("No EPG events", Assert.IsType<MyListView.EmptyListItemModel>(Assert.Single(list._Items)).Caption);
		}
	}
}
