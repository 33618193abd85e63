using System;
using System.Collections.Generic;
using BaseTypes;
using UIC.AppWindows;
using Xamarin.Forms;

namespace UIC.OSD.ChannelInfo
{
	/// <summary>A text line of the channel info: hidden while empty or forced hidden.</summary>
	public class InfoLabel : Label
	{
		bool _bForceHide;

		public InfoLabel(string name)
		{
			StyleId = name;
			TextColor = ProgSharedRes.MyColors.MainColor;
			LineBreakMode = LineBreakMode.TailTruncation;
		}

		public bool bForceHide
		{
			get { return _bForceHide; }
			set { _bForceHide = value; UpdateVisible(); }
		}

		public void SetTextAndHideIfEmpty(string s)
		{
			Text = s;
			UpdateVisible();
		}

		public void SetTextAndToolTipAndHideIfEmpty(string s)
		{
			SetTextAndHideIfEmpty(s);
		}

		void UpdateVisible()
		{
			IsVisible = !_bForceHide && !string.IsNullOrEmpty(Text);
		}
	}

	/// <summary>The network traffic chart; the device reports no traffic, so it stays a blank place that an error hides.</summary>
	public class TrafficChart : BoxView
	{
		public void AdditionCreateInUiThread()
		{
			HeightRequest = 0;
		}

		public void OnError(bool errorState)
		{
			IsVisible = !errorState;
		}

		public void OnDestroy()
		{
		}
	}

	/// <summary>The places of the channel info panel; the right panel holds the next entries beside the current one.</summary>
	public class ChannelInfoZones
	{
		public Grid RootView = new Grid { StyleId = "ChannelInfo", ColumnSpacing = 8, RowSpacing = 0, Padding = 8, BackgroundColor = ProgSharedRes.MyColors.BackgroundDark, VerticalOptions = LayoutOptions.End };
		public View LogoView = new BoxView { StyleId = "Logo", WidthRequest = 48, HeightRequest = 36 };
		public ContentView TimeshiftPanelZone = new ContentView { StyleId = "TimeshiftZone" };
		public StackLayout IndicatorsZone2 = new StackLayout { StyleId = "Indicators", Orientation = StackOrientation.Horizontal };
		public bool bIndicatorsInBottom;
		public bool bSmallIndicatorsBottoms;
		internal StackLayout CaptionRow = new StackLayout { Orientation = StackOrientation.Horizontal };
		internal StackLayout MainStack = new StackLayout { Spacing = 2 };
		internal StackLayout NextStack = new StackLayout { StyleId = "NextEpg", Spacing = 2 };
		bool _bRightPanelVisible;

		/// <summary>A long caption puts the transponder under it.</summary>
		public bool bLongCaptionMode
		{
			get { return CaptionRow.Orientation == StackOrientation.Vertical; }
			set { CaptionRow.Orientation = value ? StackOrientation.Vertical : StackOrientation.Horizontal; }
		}

		/// <summary>The next entries stand in a right column when shown, else under the current entry.</summary>
		public bool bRightPanelVisible
		{
			get { return _bRightPanelVisible; }
			set
			{
				_bRightPanelVisible = value;
				Layout<View> parent = (Layout<View>)NextStack.Parent;
				if (parent != null && parent != (value ? (Layout<View>)RootView : MainStack))
				{
					parent.Children.Remove(NextStack);
					if (value)
						RootView.GridAdd2(NextStack, 1);
					else
						MainStack.Children.Add(NextStack);
				}
			}
		}
	}

	static class GridExt
	{
		public static void GridAdd2(this Grid g, View v, int column)
		{
			FrameworkConverter.FrameworkConverter.GridAdd(g, v, column, 0);
		}
	}

	/// <summary>The views the channel info model fills.</summary>
	public class ChannelInfoViews
	{
		public AppWindow OwnerAppWindow;
		public ChannelInfoZones Zones = new ChannelInfoZones();
		public InfoLabel _ChannelCaptionText = new InfoLabel("ChannelCaption") { FontAttributes = FontAttributes.Bold };
		public InfoLabel _TransponderText = new InfoLabel("Transponder");
		public InfoLabel _ChFormatOrErrorText = new InfoLabel("ChFormatOrError");
		public InfoLabel _NetworkStateOrHintText = new InfoLabel("NetworkStateOrHint");
		public Button _TryAgainButton = new Button { StyleId = "TryAgain", Text = "Try again", IsVisible = false };
		public InfoLabel _CurrentEpgCaption = new InfoLabel("CurrentEpgCaption");
		public InfoLabel _CurrentEpgDescription = new InfoLabel("CurrentEpgDescription");
		public StackLayout _EpgDurationFrame = new StackLayout { StyleId = "EpgDuration", Orientation = StackOrientation.Horizontal };
		public InfoLabel _EpgDurationLeftTextView = new InfoLabel("EpgDurationLeft");
		public MyProgressBar _CurrentEpgProgressBar = new PriroRel.MyViews.CLOLV.FormsMyProgressBar { HorizontalOptions = LayoutOptions.FillAndExpand };
		public InfoLabel _NextEpgCaption = new InfoLabel("NextEpgCaption");
		public InfoLabel _NextAfterNextEpgCaption = new InfoLabel("NextAfterNextEpgCaption");
		public TrafficChart _TrafficChart = new TrafficChart();

		public ChannelInfoViews(AppWindow wnd)
		{
			OwnerAppWindow = wnd;
			ChannelInfoZones z = Zones;
			z.RootView.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
			z.RootView.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
			z.CaptionRow.Children.Add(z.LogoView);
			z.CaptionRow.Children.Add(_ChannelCaptionText);
			z.CaptionRow.Children.Add(_TransponderText);
			z.CaptionRow.Children.Add(z.IndicatorsZone2);
			_EpgDurationFrame.Children.Add(_EpgDurationLeftTextView);
			_EpgDurationFrame.Children.Add(_CurrentEpgProgressBar);
			_TryAgainButton.Clicked += (s, e) => UIC.Actions.Items.ShortFunctions.DoTryChannelAgain();
			z.NextStack.Children.Add(_NextEpgCaption);
			z.NextStack.Children.Add(_NextAfterNextEpgCaption);
			foreach (View v in new View[] { z.CaptionRow, _ChFormatOrErrorText, _NetworkStateOrHintText, _TryAgainButton, _CurrentEpgCaption, _CurrentEpgDescription, _EpgDurationFrame, z.NextStack, z.TimeshiftPanelZone, _TrafficChart })
				z.MainStack.Children.Add(v);
			z.RootView.GridAdd2(z.MainStack, 0);
		}
	}

	/// <summary>What the channel info remembers between updates: size mode, error and recording.</summary>
	public class ChannelInfoModelState
	{
		public enum EChannelInfoSizeMode
		{
			Unknow,
			Normal,
			SmallTv,
			RadioTop2,
			RadioRight,
		}

		public EChannelInfoSizeMode SizeMode { get; private set; }
		public bool bLastErrorState { get; private set; }
		public bool bRecording;

		public void OnSetChannel()
		{
			Stubs.TvDevice.DeviceChannel dc = Stubs.TvDevice.Current.CurrentChannel;
			bRecording = dc != null && dc.Recording;
		}

		public void OnError(bool errorState)
		{
			bLastErrorState = errorState;
		}

		/// <summary>A channel with no video is radio: on top in portrait, at the right in landscape.
		/// A TV channel is small below 450 dip of height.</summary>
		public void UpdateSizeMode(AppWindow wnd)
		{
			DisplayState ds = wnd.DisplayState;
			Stubs.TvDevice.DeviceChannel dc = Stubs.TvDevice.Current.CurrentChannel;
			if (ds.ScreenWidthDip <= 0 || dc == null)
				SizeMode = EChannelInfoSizeMode.Unknow;
			else if (dc.VideoHeight == 0)
				SizeMode = ds.IsPortrait ? EChannelInfoSizeMode.RadioTop2 : EChannelInfoSizeMode.RadioRight;
			else
				SizeMode = ds.ScreenHeightDip < 450f ? EChannelInfoSizeMode.SmallTv : EChannelInfoSizeMode.Normal;
		}

		/// <summary>The next entries get a right column only in a wide landscape window.</summary>
		public static bool IsPossibleNextEpgRightPanel(AppWindow wnd)
		{
			return !wnd.DisplayState.IsPortrait && wnd.DisplayState.bIsPossibleForExtWidthPanel;
		}
	}

	/// <summary>A guide entry as the channel info shows it; empty when there is none.</summary>
	public class UICurrentEventEx
	{
		public EpgEvent Event;

		public bool IsTotalEmpty => Event == null;
		public string TimeString => Event == null ? "" : Event.UtcTime.ToLocalTime().ToString("HH:mm");
		public string Caption => Event == null ? "" : Event.Text.Name;
	}

	public static class ChannelInfoFunctions
	{
		public static string PrepareChannelCaption(Channel channel)
		{
			return channel == null ? "" : channel.m_ID.m_Number + ". " + channel.m_Name;
		}

		/// <summary>The running entry of the current channel at utcNow (now for MinValue), or ev, and
		/// the two after it. A file has no guide.</summary>
		public static void PrepareGuide(DateTime utcNow, EpgEvent ev, bool isFileMode, out UICurrentEventEx RootG, out UICurrentEventEx RootGNext, out UICurrentEventEx RootGNextAfterNext, out bool showProgress, out string StrCaption, out string StrDescription)
		{
			RootG = new UICurrentEventEx();
			RootGNext = new UICurrentEventEx();
			RootGNextAfterNext = new UICurrentEventEx();
			showProgress = !isFileMode;
			StrCaption = "";
			StrDescription = "";
			if (utcNow == DateTime.MinValue)
				utcNow = DateTime.UtcNow;
			ChannelID id = CPC.Engines.CurrentChannelStore.UI_GetCurrent_ChannelID(BaseEngine.GraphID.Current());
			EPG.Data.EpgChannel ec = isFileMode || id.IsEmpty() ? null : EPG.EpgInstance.MainStorage.FindGlobal(id);
			if (ec == null)
				return;
			EPG.Data.EpgEventList list = ec.GetEventsOrArchiveTimeline();
			lock (list.csEvents)
			{
				int i = ev != null ? list.Events.IndexOf(ev) : list.Events.FindIndex(e => e.UtcTime <= utcNow && utcNow < e.UtcEndTime);
				if (i < 0)
				{
					// Nothing runs now: the next entries are the ones that start later.
					i = list.Events.FindIndex(e => e.UtcTime > utcNow) - 1;
					if (i < -1)
						return;
				}
				else
					RootG.Event = list.Events[i];
				if (i + 1 < list.Events.Count)
					RootGNext.Event = list.Events[i + 1];
				if (i + 2 < list.Events.Count)
					RootGNextAfterNext.Event = list.Events[i + 2];
			}
			if (!RootG.IsTotalEmpty)
			{
				EpgEventText t = RootG.Event.GetDefaultEpgText(EPG.EpgInstance.MainStorage.MainBaseDefaultLanguage);
				StrCaption = RootG.TimeString + " " + t.Name;
				StrDescription = t.Description ?? "";
			}
		}

		/// <summary>The running entry's progress in percent and its time left, as "25 min"; false when no
		/// progress is shown.</summary>
		public static bool GetEventDuration(UICurrentEventEx g, bool showProgress, bool errorState, out string leftText, out int number100)
		{
			leftText = "";
			number100 = 0;
			if (!showProgress || errorState || g == null || g.IsTotalEmpty)
				return false;
			TimeSpan total = g.Event.UtcEndTime - g.Event.UtcTime;
			if (total <= TimeSpan.Zero)
				return false;
			DateTime now = DateTime.UtcNow;
			number100 = (int)Math.Max(0, Math.Min(100, (now - g.Event.UtcTime).Ticks * 100 / total.Ticks));
			leftText = (int)Math.Ceiling(Math.Max(0, (g.Event.UtcEndTime - now).TotalMinutes)) + " min";
			return true;
		}

		public static string GetErrorHintStr()
		{
			return "F8: try again";
		}
	}

	public class UICIndicatorsManager
	{
		public enum EButtons
		{
			All,
		}
	}

	/// <summary>The small state marks beside the caption: the video format of the channel.</summary>
	public class IndicatorsManager
	{
		StackLayout _Zone;
		PriroRel.OSD.ChannelInfo.MediaPropertiesState _MediaState;
		Label _Format = new Label { StyleId = "FormatIndicator", TextColor = ProgSharedRes.MyColors.SecondColor };

		internal IndicatorsManager(StackLayout zone, UIC.OSD.Timeshift.ChannelInfoTimeShiftModel timeShift, PriroRel.OSD.ChannelInfo.MediaPropertiesState mediaState, AppWindow wnd, bool onTop, bool small, UICIndicatorsManager.EButtons buttons)
		{
			_Zone = zone;
			_MediaState = mediaState;
			_Zone.Children.Add(_Format);
		}

		/// <summary>HD from 720 lines of video, SD below; no mark without video.</summary>
		public void OnSetChannel()
		{
			BaseEngine.MediaProperties mp = _MediaState.GetMediaInfo();
			_Format.Text = mp == null || mp.VideoHeight == 0 ? "" : mp.VideoHeight >= 720 ? "HD" : "SD";
			_Format.IsVisible = _Format.Text != "";
		}

		public void OnResize(double width, bool small)
		{
			_Zone.IsVisible = width >= 200;
		}

		public void OnDestroy()
		{
			_Zone.Children.Clear();
		}
	}
}
