using System;
using System.Collections.Generic;
using BaseTypes;
using EPG;
using EPG.Data;
using NoPCL;
using UIC.AppWindows;
using UIC.Helpers;
using UIC.LeftMenuPages;
using UIC.UIElemetModels;

namespace UIC.Epg
{
	/// <summary>The guide of the current channel as a list: it fills its list view, keeps the marker
	/// at the event running now and finds events by time and by title.</summary>
	public class EpgListModel
	{
		public enum EIntegrationMode
		{
			/// <summary>The list is the only guide view, in the main window's side panel with its toolbar.</summary>
			MAIN_SINGLE_TOOLWIDNOW,
		}

		public readonly LeftMenuPageModelContext Context;
		public readonly EIntegrationMode IntegrationMode;
		readonly BaseEpgEventsListView _View;

		public AppWindow OwnerAppWindow => Context.Params.OwnerAppWindow;

		public EpgListModel(LeftMenuPageModelContext context, IGroup root, EIntegrationMode mode)
		{
			Context = context;
			IntegrationMode = mode;
			_View = context.Params.Creator.CreateEpgEventsListView(this, OwnerAppWindow);
			_View.OnCreate(true, true);
			EpgInstance.MainStorage.ActiveTelecastChanged += OnEpgDataChanged;
		}

		public object GetViewObject()
		{
			return _View.GetViewObject();
		}

		/// <summary>Fills the list once the panel is open, and selects the event running now.</summary>
		public void AfterCreate()
		{
			_View.Refresh();
			_View.GotoUtcTime(DateTime.UtcNow, true, true);
		}

		public void InitToolbar(IUIKeyEvent keyEvent, SimpleEventHandler requestFocusOnToolbar)
		{
			_View.SetUIKeyEvent(keyEvent);
			_View.SetRequestFocusOnToolBar(requestFocusOnToolbar);
		}

		public bool SendSimpleCommand(EUICSimpleCommands cmd)
		{
			switch (cmd)
			{
				case EUICSimpleCommands.EPG_UPDATE:
					_View.UpdateSchedulerList();
					return true;
				case EUICSimpleCommands.EPG_PLAY_CHANNEL:
					_View.Refresh();
					return true;
				case EUICSimpleCommands.EPG_MARKER:
					return _View.GotoUtcTime(DateTime.UtcNow, false, true);
			}
			return false;
		}

		/// <summary>Moves the marker to the first event whose title holds the text; with bNext, the
		/// first one after the marked event.</summary>
		public void DoSearch(string txt, bool bNext)
		{
			EpgEventList events = _View.CurrentEpgChannel?.GetEventsOrArchiveTimeline();
			if (string.IsNullOrEmpty(txt) || events == null)
				return;
			DateTime from = bNext ? _View.GetMarkerUtcTimeOrMin() : DateTime.MinValue;
			EpgEvent found;
			lock (events.csEvents)
				found = events.Events.Find(ev => (bNext ? ev.UtcTime > from : ev.UtcTime >= from) && ev.Text.Name.IndexOf(txt, StringComparison.CurrentCultureIgnoreCase) >= 0);
			if (found != null)
				_View.GotoUtcTime(found.UtcTime, false, false);
		}

		void OnEpgDataChanged(EpgDataStorage storage, EpgDataChangedEventArgs e)
		{
			CPC.PlatformDepended.Sync.UIRunAsync(_View.Refresh);
		}

		public void OnBeforeDestroy()
		{
			EpgInstance.MainStorage.ActiveTelecastChanged -= OnEpgDataChanged;
			_View.OnBeforeDestroyView();
		}
	}

	/// <summary>A list view of the guide's events, made by the window's element creator.</summary>
	public abstract class BaseEpgEventsListView
	{
		protected readonly EpgListModel _Model;
		/// <summary>The list shows the "no events" row, not events.</summary>
		protected bool _bNoEventsMode;
		protected SchedulerTimeIntervals _RecordInterval = new SchedulerTimeIntervals();

		public Action<EpgEvent> OnEventClick;
		public Action<EpgEvent> OnRightMouseOrLongClick;

		protected BaseEpgEventsListView(EpgListModel model)
		{
			_Model = model;
		}

		/// <summary>The guide of the channel playing now; null when it has no events.</summary>
		public EpgChannel CurrentEpgChannel => EpgInstance.MainStorage.FindGlobal(CPC.Engines.CurrentChannelStore.UI_GetCurrent_ChannelID(BaseEngine.GraphID.Current()));

		/// <summary>A past telecast that the channel's provider still keeps.</summary>
		public bool IsArchive(EpgEvent ev)
		{
			EpgChannel channel = CurrentEpgChannel;
			DateTime now = DateTime.UtcNow;
			return channel != null && Stubs.TvDevice.Current.ArchiveHours.TryGetValue(channel.OrigenalChannel.m_ID.m_Number, out int hours)
				&& ev.UtcEndTime <= now && ev.UtcTime >= now.AddHours(-hours);
		}

		/// <summary>The start in local time and the title; a day header shows its caption alone.</summary>
		public static string GetEventCaptionForList(EpgEvent ev, EpgEventText text)
		{
			return ev.IsFakeEventForDayHeader ? text.Name : ev.UtcTime.ToLocalTime().ToString("HH:mm") + " " + text.Name;
		}

		public void Refresh()
		{
			RefreshList();
		}

		public abstract void SetUIKeyEvent(IUIKeyEvent ev);
		public abstract void SetRequestFocusOnToolBar(SimpleEventHandler ev);
		public abstract Xamarin.Forms.View OnCreate(bool isNeedDayHeaders, bool isNeedDescription);
		public abstract object GetViewObject();
		public abstract void UpdateShowDescription(bool isNeedDescription);
		public abstract void UpdateSchedulerList();
		public abstract void UpdateLanguageID();
		public abstract void OnBeforeDestroyView();
		public abstract void OnAfterDestroyView();
		protected abstract void RefreshList();
		public abstract void DoRequestFocus();
		public abstract DateTime GetMarkerUtcTimeOrMin();
		/// <summary>Selects the event at the time; nearIsGood takes the nearest one when none runs then.</summary>
		public abstract bool GotoUtcTime(DateTime utc, bool isFocus, bool nearIsGood);
	}

	/// <summary>The recorder's tasks on some channels: which events it records or reminds of.</summary>
	public class SchedulerTimeIntervals
	{
		List<Stubs.TvDevice.DeviceTask> _Tasks = new List<Stubs.TvDevice.DeviceTask>();

		public void UpdateRecordIntervals(List<ChannelID> ids)
		{
			_Tasks = Stubs.TvDevice.Current.Tasks.FindAll(t => ids.Exists(id => id.m_Number == t.ChannelNumber));
		}

		/// <summary>A recording covers some of the event.</summary>
		public bool IsRecordTask(EpgEvent ev)
		{
			return _Tasks.Exists(t => !t.Reminder && t.UtcStart < ev.UtcEndTime && t.UtcEnd > ev.UtcTime);
		}

		/// <summary>A reminder goes off while the event runs.</summary>
		public bool IsReminderTask(EpgEvent ev)
		{
			return _Tasks.Exists(t => t.Reminder && t.UtcStart >= ev.UtcTime && t.UtcStart < ev.UtcEndTime);
		}
	}

	public static class EpgFunctions
	{
		public static string GetEventDesriptionForList(EpgEvent ev, EpgEventText text)
		{
			return text.Description;
		}
	}

	public static class EpgGridSettings
	{
		/// <summary>Switch mode flag of the guide grid: it only plays, it stops nothing.</summary>
		public const bool EpgMode = true;
	}

	/// <summary>Gets the keys of a search text box.</summary>
	public interface ISearchTextPanelOwner
	{
		void ISearchTextPanelOwner_OnEnterKey(string txt);
		void ISearchTextPanelOwner_OnMenu();
		void ISearchTextPanelOwner_OnTextChanged(string txt);
		void ISearchTextPanelOwner_OnKeyPress(UICKeyEventArgs UicArgs, ref bool handled);
		void ISearchTextPanelOwner_OnTextBoxPanelFocus();
		bool ISearchTextPanelOwner_IsNeedSearchButton();
	}

	/// <summary>The guide panel's commands that its toolbar buttons give.</summary>
	public interface IEpgPanelCommands
	{
		void IEpgPanelCommands_Menu();
	}
}
