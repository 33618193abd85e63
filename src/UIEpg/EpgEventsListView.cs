/*
 * Builds and maintains a per-channel EPG event list. RefreshList reads the current channel's
 * events under their lock and buckets them by local calendar day, either into day groups or as
 * inline day-header rows when grouping is off. It marks the event airing now and hands everything
 * to the wrapped grouped list view. OnCreate creates the list and sets the static flags that every
 * EpgEventItemCell reads in its constructor. After OnAfterDestroyView clears the list,
 * RefreshList, UpdateSchedulerList and UpdateLanguageID return early. Item models read the owner's
 * record interval to colour their right-hand mark, and UpdateRecordInterval re-raises that
 * property on every item.
 */
using CPC.PlatformDepended;
using FrameworkConverter;
using CPC.Runtime.Accessories.AppServices.Logging;
using EPG;
using NoPCL;
using PriroRel;
using PriroRel.MainForm.LeftCaption.Elements;
using PriroRel.MyViews;
using PriroRel.UIElements;
using PriroRel.UIEpg;
using ProgSharedRes;
using System;
using System.Collections.Generic;
using UIC;
using UIC.App;
using UIC.AppWindows;
using UIC.Epg;
using UIC.UIElemetModels;
using Xamarin.Forms;

namespace PriroRel.UIEpg
{
#pragma warning disable 612

	internal class EpgEventsListView : BaseEpgEventsListView
	{		
		/// <summary>
		/// Owns the actual MyListView; the _ListView property forwards to it, so nulling it there
		/// makes _ListView null here too.
		/// </summary>
		private BaseDaysGroupedListView _BaseDaysGroupedListView;

		public EpgEventsListView(EpgListModel model, AppWindow w) : base(model)
		{
			_BaseDaysGroupedListView = new BaseDaysGroupedListView(w);			
		}

		public MyListView _ListView { get => _BaseDaysGroupedListView._ListView; }

		public override void SetUIKeyEvent(IUIKeyEvent ev)
		{
			_ListView.UIKeyEvent = ev;
		}

		public override void SetRequestFocusOnToolBar(SimpleEventHandler ev)
		{
			_BaseDaysGroupedListView.OnRequestFocusOnToolBar += ev;
		}

		public override View OnCreate(bool isNeedDayHeaders, bool isNeedDescription)
		{
			// These flags are static, so they apply to every EpgEventItemCell constructed
			// afterwards in any list. Normal size mode allows 2 description lines, and any other
			// mode allows 4.
			EpgEventItemCell.g_bNeedDescription = isNeedDescription;
			EpgEventItemCell.g_MaxDescriptionLines = _BaseDaysGroupedListView.OwnerAppWindow.DisplayState.SizeMode == UIC.DisplayState.ESizeMode.Normal ? 2 : 4;

			View v = _BaseDaysGroupedListView.OnCreate(isNeedDayHeaders);

			// Rows vary in height only when a cell can carry the second, description row.
			_BaseDaysGroupedListView._ListView.HasUnevenRows = EpgEventItemCell.g_bNeedDescription;
			_BaseDaysGroupedListView._ListView.GroupHeaderTemplate = new DataTemplate(typeof(BaseDaysGroupedListView.EpgEventDayCell));

			// Handlers get the underlying event, or null when the clicked item is not an
			// EpgEventItemModel, such as the empty-list placeholder.
			_BaseDaysGroupedListView._ListView.OnItemClick += (item) =>
			{
				EpgEventItemModel m = item as EpgEventItemModel;
				if (OnEventClick != null)
					OnEventClick(m != null ? m.GetEvent() : null);
			};

			_BaseDaysGroupedListView._ListView.OnRightMouseOrLongClick += (item) =>
			{
				EpgEventItemModel m = item as EpgEventItemModel;
				if (OnRightMouseOrLongClick != null)
					OnRightMouseOrLongClick(m != null ? m.GetEvent() : null);
			};

			return v;
		}

		public override object GetViewObject()
		{
			return _ListView;
		}

		public override void UpdateShowDescription(bool isNeedDescription)
		{
			EpgEventItemCell.g_bNeedDescription = isNeedDescription;

			// While the "No EPG events" placeholder is shown, the template must stay
			// EmptyItemCell; otherwise a fresh template makes new cells pick up the changed
			// description flag.
			if (!_bNoEventsMode)
				_ListView.ItemTemplate = new DataTemplate(typeof(EpgEventItemCell));

			RefreshList();
		}

		public override void UpdateSchedulerList()
		{
			if (_ListView != null)
				UpdateRecordInterval();
		}

		public override void UpdateLanguageID()
		{
			if (_ListView != null)
				RefreshList();
		}

		public override void OnBeforeDestroyView()
		{
		}

		public override void OnAfterDestroyView()
		{
			// Later RefreshList, UpdateSchedulerList and UpdateLanguageID calls then see a null
			// list and do nothing.
			_BaseDaysGroupedListView._ListView = null;
		}

		protected override void RefreshList()
		{
			if (_ListView == null)
				return;

			// All template and item changes below sit between BatchBegin and the BatchCommit at
			// the end.
			_ListView.BatchBegin();

			// Index in items of the event airing now; it stays 0 when none is, so the first item
			// gets the marker.
			int markerIndex = 0;
			EPG.Data.EpgChannel channel = CurrentEpgChannel;
			EPG.Data.EpgEventList events = channel == null ? null : channel.GetEventsOrArchiveTimeline();

			// Runs before the item models are built, so their RightMarkColor reads the refreshed
			// intervals.
			UpdateRecordInterval();

			List<object> groups = new List<object>();
			List<object> items = new List<object>();

			if (events != null)
			{
				// The loop runs while holding csEvents, so code taking the same lock cannot change
				// the collection mid-iteration.
				lock (events.csEvents)
				{
					if (events.Events.Count > 0)
					{
						DateTime now = DateTime.UtcNow;
						// A new day starts each time an event's local date differs from the
						// previous one's. For example, events at 23:30 and 00:15 local time fall
						// into two consecutive days.
						DateTime day = events.Events[0].UtcTime.ToLocalTime().Date;

						BaseDaysGroupedListView.EpgEventDayModel dayModel = new BaseDaysGroupedListView.EpgEventDayModel(day);
						groups.Add(dayModel);

						// With grouping off, a fake event becomes an inline header row, with text
						// as abbreviated weekday, year, abbreviated month and day.
						if (!USE_GROUPS)
							items.Add(new EpgEventItemModel(_ListView, BaseTypes.EpgEvent.CreateFakeEventForDayHeader(day.ToString("ddd, yyyy MMM d")), this));

						foreach (BaseTypes.EpgEvent ev in events.Events)
						{
							DateTime evDay = ev.UtcTime.ToLocalTime().Date;
							if (evDay != day)
							{
								day = evDay;

								if (USE_GROUPS)
								{
									dayModel = new BaseDaysGroupedListView.EpgEventDayModel(day);
									groups.Add(dayModel);
								}
								else
								{
									items.Add(new EpgEventItemModel(_ListView, BaseTypes.EpgEvent.CreateFakeEventForDayHeader(day.ToString("ddd, yyyy MMM d")), this));
								}
							}

							EpgEventItemModel item = new EpgEventItemModel(_ListView, ev, this);
							if (USE_GROUPS)
								dayModel.Add(item);

							// Every event goes into the flat items list even when grouping,
							// because markerIndex and the marker lookup index into it.
							items.Add(item);

							// Start is inclusive and end exclusive: a 20:00–21:00 event is current
							// at 20:00 but not at 21:00. If several match, the last one wins.
							if (now >= ev.UtcTime && now < ev.UtcEndTime)
								markerIndex = items.Count - 1;
						}
					}
				}
			}

			if (items.Count == 0)
			{
				_ListView.IsGroupingEnabled = false;

				MyListView.EmptyListItemModel empty = new MyListView.EmptyListItemModel(_ListView) { Caption = CPC.Loc.g.GetString("No EPG events") };
				List<object> emptyItems = new List<object>();
				emptyItems.Add(empty);

				// The template is replaced only when switching into empty mode or when none is
				// set, so repeated empty refreshes keep their cells.
				if (!_bNoEventsMode || _ListView.ItemTemplate == null)
					_ListView.ItemTemplate = new DataTemplate(typeof(BaseDaysGroupedListView.EmptyItemCell));

				// -1 means no marker for the placeholder list.
				_ListView.SetItems(emptyItems, -1, true, true);
				_bNoEventsMode = true;
			}
			else
			{
				// Mirrors the empty case: cells are rebuilt only when leaving empty mode or when
				// no template exists.
				if (_bNoEventsMode || _ListView.ItemTemplate == null)
					_ListView.ItemTemplate = new DataTemplate(typeof(EpgEventItemCell));

				if (USE_GROUPS)
					_ListView.SetGroups(groups, items, markerIndex);
				else
					_ListView.SetItems(items, markerIndex, false, true);

				// Guards the cast and the index before marking the current event.
				if (markerIndex >= 0 && items.Count > markerIndex)
					_ListView.SetMarkerItem((EpgEventItemModel)items[markerIndex], true);

				_bNoEventsMode = false;
			}

			_ListView.BatchCommit();
		}

		/// <summary>
		/// Returns the index in _Items and the matching model, or -1 with null. Exact mode takes
		/// the first item whose [UtcTime, UtcEndTime) contains utc. Near mode clamps to the first
		/// item before its start or the last after its start, otherwise takes the first item ending
		/// at or after utc. Example: items 10:00–11:00 and 12:00–13:00 with utc 11:30 give -1 exact
		/// and index 1 near.
		/// </summary>
		private int FindItemByTime(DateTime utc, out EpgEventItemModel evResult, bool near)
		{
			evResult = null;

			// Near mode on an empty list falls to the exact loop, which finds nothing and returns
			// -1.
			if (near && _ListView._Items.Count > 0)
			{
				EpgEventItemModel first = (EpgEventItemModel)_ListView._Items[0];
				if (first.GetEvent().UtcTime > utc)
				{
					evResult = first;
					return 0;
				}

				EpgEventItemModel last = (EpgEventItemModel)_ListView._Items[_ListView._Items.Count - 1];
				if (last.GetEvent().UtcTime < utc)
				{
					evResult = last;
					return _ListView._Items.Count - 1;
				}

				foreach (EpgEventItemModel item in _ListView._Items)
				{
					BaseTypes.EpgEvent ev = item.GetEvent();
					if (utc <= ev.UtcEndTime)
					{
						evResult = item;
						return _ListView._Items.IndexOf(item);
					}
				}
			}
			else
			{
				foreach (EpgEventItemModel item in _ListView._Items)
				{
					BaseTypes.EpgEvent ev = item.GetEvent();
					if (utc >= ev.UtcTime && utc < ev.UtcEndTime)
					{
						evResult = item;
						return _ListView._Items.IndexOf(item);
					}
				}
			}

			return -1;
		}

		public override void DoRequestFocus()
		{
			(_BaseDaysGroupedListView.OwnerAppWindow as PriroRel.FtvAppWindows.AppWindowForms).FocusManager.DoRequestFocus(_ListView);
		}

		/// <summary>
		/// DateTime.MinValue signals that no item is marked.
		/// </summary>
		public override DateTime GetMarkerUtcTimeOrMin()
		{
			ListItemModelBase marked = _ListView.MarkedItem;
			if (marked != null)
				return ((EpgEventItemModel)marked).GetEvent().UtcTime;

			return DateTime.MinValue;
		}

		public override bool GotoUtcTime(DateTime utc, bool isFocus, bool nearIsGood)
		{
			// In placeholder mode _Items holds an EmptyListItemModel, which the casts in
			// FindItemByTime cannot handle, so it returns here first.
			if (_bNoEventsMode)
				return false;

			EPG.Data.EpgChannel channel = CurrentEpgChannel;
			if (channel == null || channel.GetEventsOrArchiveTimeline() == null || _ListView == null)
				return false;

			EpgEventItemModel item;
			int index = FindItemByTime(utc, out item, nearIsGood);

			// Focus is requested even when no item matches.
			if (isFocus)
				DoRequestFocus();

			if (index >= 0)
			{
				// With focus, selecting the item is enough. Without focus, the marker is cleared,
				// the item is selected, the template is replaced so cells are recreated, the
				// marker is set again, and the item is scrolled into view.
				if (isFocus)
				{
					_ListView.IBaseListKeyImpOwner_SelectItem(index);
				}
				else
				{
					_ListView.SetMarkerItem(item, false);
					_ListView.IBaseListKeyImpOwner_SelectItem(index);
					_ListView.ItemTemplate = new DataTemplate(typeof(EpgEventItemCell));
					_ListView.SetMarkerItem(item, true);
					_ListView.EnsureVisible(index, true, false);
				}
				return true;
			}

			return false;
		}

		/// <summary>
		/// With no channel, clearing _RecordInterval makes RightMarkColor fall through to the
		/// archive or transparent colours. Otherwise only the channel's original ID is refreshed,
		/// and each item re-raises RightMarkColor so bound mark grids repaint.
		/// </summary>
		private void UpdateRecordInterval()
		{
			EPG.Data.EpgChannel channel = CurrentEpgChannel;
			if (channel == null)
			{
				_RecordInterval = null;
				return;
			}

			List<BaseTypes.ChannelID> ids = new List<BaseTypes.ChannelID>();
			ids.Add(channel.OrigenalChannel.m_ID);

			if (_RecordInterval != null)
				_RecordInterval.UpdateRecordIntervals(ids);

			if (_ListView._Items != null)
			{
				foreach (object o in _ListView._Items)
				{
					EpgEventItemModel m = o as EpgEventItemModel;
					if (m != null)
						m.UpdateRightMarkColor();
				}
			}
		}


		/// <summary>
		/// True: day models carry their items and SetGroups is used. False: one flat list with fake
		/// header rows from CreateFakeEventForDayHeader.
		/// </summary>
		private static bool USE_GROUPS = true;


		/// <summary>
		/// Wraps one event and its default-language text; fake day-header events render centred,
		/// with the header background and no description.
		/// </summary>
		public class EpgEventItemModel : ListItemModelBase
		{
			BaseTypes.EpgEvent _Event;
			BaseTypes.EpgEventText _EventText;

			EpgEventsListView _Owner;

			public override string GetTextForWidth()
			{
				return Caption;
			}

			public void UpdateRightMarkColor()
			{
				OnPropertyChanged(nameof(RightMarkColor));
			}



			public string Caption
			{
				get
				{
					return GetEventCaptionForList(_Event, _EventText);
				}
			}

			public TextAlignment HorizontalTextAlignment
			{
				get
				{
					if (_Event.IsFakeEventForDayHeader)
						return TextAlignment.Center;

					return TextAlignment.Start;
				}
			}

			public Xamarin.Forms.Color BackgroundColor
			{
				get
				{
					if (_Event.IsFakeEventForDayHeader)
						return MyColors.epg_day_header_back_color;

					return _OwnerListView.GetColorForItemModel(this);
				}
			}

			protected override void BackgroundColor2Build()
			{
			}

			public BaseTypes.EpgEvent GetEvent()
			{
				return _Event;
			}

			public string Descritpion
			{
				get
				{
					return EpgFunctions.GetEventDesriptionForList(_Event, _EventText);
				}
			}

			public EpgEventItemModel(IListItemModelBaseOwner own, BaseTypes.EpgEvent ev, EpgEventsListView owner) : base(own)
			{
				_Owner = owner;
				_Event = ev;
				// Text is resolved once here, so language changes take effect only through
				// RefreshList rebuilding the models.
				_EventText = ev.GetDefaultEpgText(EpgInstance.MainStorage.MainBaseDefaultLanguage);
			}

			/// <summary>
			/// Precedence is reminder, then record, then archive, else transparent.
			/// </summary>
			public Xamarin.Forms.Color RightMarkColor
			{
				get
				{
					SchedulerTimeIntervals si = _Owner._RecordInterval;

					if (si != null)
					{
						if (si.IsReminderTask(_Event))
							return MyColors.epg_list_reminder_mark_color;

						if (si.IsRecordTask(_Event))
							return MyColors.epg_list_record_mark_color;
					}

					if (_Owner.IsArchive(_Event))
						return MyColors.epg_archive_mark_color;

					return MyColors.Transparent;
				}
			}

			public bool DescrVisible
			{
				get
				{
					return !string.IsNullOrEmpty(Descritpion) && !_Event.IsFakeEventForDayHeader;
				}
			}
		}

		/// <summary>
		/// Builds a row with the mark strip and caption sharing one cell, plus a description row
		/// when g_bNeedDescription was set at construction; the mark then spans both rows.
		/// </summary>
		public class EpgEventItemCell : MyListView.ListItemViewCellBase
		{
			public static bool g_bNeedDescription = true;
			public static int g_MaxDescriptionLines = 2;

			public EpgEventItemCell()
			{
				NativeGrid grid = new NativeGrid();
				grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
				grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

				// mark
				DefaultFrameworkGrid gMark = new DefaultFrameworkGrid("mark");
				// An 8-wide strip at the right end of the caption's cell, coloured from
				// RightMarkColor.
				gMark.SetBinding(Grid.BackgroundColorProperty, nameof(EpgEventItemModel.RightMarkColor));
				gMark.WidthRequest = 8;
				gMark.HorizontalOptions = LayoutOptions.End;
				grid.GridAdd(gMark, 0, 0);


				// caption
				CaptionLabel l = new CaptionLabel();
				// Without a description, the caption is held to one line and takes the bottom
				// padding the description would otherwise have.
				if (!g_bNeedDescription)
					l.MaxLines = 1;
				l.SetBinding(Label.TextProperty, nameof(EpgEventItemModel.Caption));
				l.Padding = new Thickness(Dimentions.LeftRightBorder, 0, Dimentions.LeftRightBorder, g_bNeedDescription ? 0 : Dimentions.VerticalDivForElements);
				l.SetBinding(Label.HorizontalTextAlignmentProperty, nameof(EpgEventItemModel.HorizontalTextAlignment));
				grid.GridAdd(l, 0, 0);

				if (g_bNeedDescription)
				{
					grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

					grid.RowSpacing = 0;

					// description
					DescriptionLabel dl = new DescriptionLabel();
					dl.SetBinding(Label.TextProperty, nameof(EpgEventItemModel.Descritpion));
					dl.SetBinding(VisualElement.IsVisibleProperty, nameof(EpgEventItemModel.DescrVisible));
					dl.VerticalOptions = LayoutOptions.Fill;
					dl.Margin = new Xamarin.Forms.Thickness(0, Dimentions.CaptionAndDescriptionMinusDiv, 0, 0);
					dl.MaxLines = g_MaxDescriptionLines;
					dl.FontSize = Dimentions.Font_Medium;
					dl.Padding = new Thickness(Dimentions.LeftRightBorder, 0, Dimentions.LeftRightBorder, Dimentions.VerticalDivForElements);
					grid.GridAdd(dl, 0, 1);

					Grid.SetRowSpan(gMark, 2);
				}

				AfterConstructor(grid, CPC.Customization.GlobalCPC.IsAnyWindowsCpcPlatform);

				View = grid;
			}
		}
	}
}
#pragma warning restore 612
