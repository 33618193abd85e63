/*
 * Drives the channel-info overlay: it builds the logo, two-line status, record-info, timeshift and
 * (in most layouts) indicator sub-models, then keeps them current from engine, guide, screen-size
 * and left-menu events. Most event handlers post their work to the UI thread through UIRunAsync
 * and check _bWorking before touching views. OnSetChannel does a full refresh, UpdateGuide fills
 * the current, next and after-next guide entries, and UpdateSizeMode recomputes line limits from
 * the size mode and screen height. Error state lives in _State.bLastErrorState and is changed only
 * through UiOnError, which pushes it to every affected view and raises
 * UpdateTimeshiftVisibleAfterErrorChange. OnDestroy detaches the handlers the constructor
 * registered.
 */
using System;
using BaseTypes;
using EPG;
using EPG.Data;
using PriroRel.Tools;
using UIC;
using UIC.Actions;
using UIC.Actions.Items;
using UIC.AppWindows;
using UIC.Helpers;
using UIC.OSD;
using UIC.OSD.ChannelInfo;
using UIC.OSD.Timeshift;
using Xamarin.Forms;

namespace PriroRel.OSD.ChannelInfo
{
	internal class ChannelInfoModel
	{
		/// <summary>
		/// Raised by UiOnError each time the error state flips; the constructor wires it to the
		/// timeshift model.
		/// </summary>
		public delegate void OnUpdateTimeshiftVisibleAfterErrorChangeHandler();

		private ChannelInfoViews _Views;

		private ChannelInfoLogoModel _LogoModel;

		private IndicatorsManager _IndicatorsManager;

		private ChannelInfoTimeShiftModel _TimeShiftModel;

		private ChannelInfoRecordInfoModel _RecordInfoModel;

		private Info2LinesManager _Info2LinesManager;

		private MediaPropertiesState _MediaPropertiesState;

		/// <summary>
		/// Shared with ChannelInfoRecordInfoModel; holds the cached error flag, size mode and
		/// recording flag that the methods here branch on.
		/// </summary>
		private ChannelInfoModelState _State = new ChannelInfoModelState();

		/// <summary>
		/// Computed in UpdateSizeMode and read by Info2LinesManager to force two lines and to keep
		/// the format text visible.
		/// </summary>
		internal bool bVideoChInfoAndTransponderInfoForMoreThenSmallSize;

		/// <summary>
		/// Set by UpdateGuide and reused by UpdateSizeMode, so a resize can recompute the line mode
		/// without rebuilding the guide.
		/// </summary>
		private bool _bCurrentEpgPresent;

		/// <summary>
		/// Last next and after-next entries, cached so a left-menu toggle or resize can recompute
		/// the right panel without querying the guide again.
		/// </summary>
		private UICurrentEventEx _LastUpdateNextEpgFrameNext;

		private UICurrentEventEx _LastUpdateNextEpgFrameAfterNext;

		/// <summary>
		/// Whether the right panel is wanted, ignoring errors; UiOnError uses it to bring the panel
		/// back once an error clears.
		/// </summary>
		private bool _bNeedNextEpgFrame;

		/// <summary>
		/// Checked by OnTimer and by most deferred UI callbacks, so queued work that finds it false
		/// does nothing.
		/// </summary>
		public bool _bWorking = true;

		internal MediaPropertiesState MediaPropertiesState => _MediaPropertiesState;

		internal bool IsFileMode => CPC.Engines.HybridTimeShift._m.IsFile2;

		private bool _bIsLeftMenuVisible => _Views.OwnerAppWindow.OSD.LeftMenuVisible_LastValue;

		public event OnUpdateTimeshiftVisibleAfterErrorChangeHandler UpdateTimeshiftVisibleAfterErrorChange;

		/// <summary>
		/// Construction order matters: Info2LinesManager reads MediaPropertiesState through this
		/// owner, and the record-info model receives the lines manager.
		/// </summary>
		public ChannelInfoModel(ChannelInfoViews views, bool isManualChannelInfo)
		{
			_MediaPropertiesState = new MediaPropertiesState(this);
			_Views = views;
			_LogoModel = new ChannelInfoLogoModel(views.Zones.LogoView);
			_Info2LinesManager = new Info2LinesManager(_Views, this);
			_RecordInfoModel = new ChannelInfoRecordInfoModel(_Views, _State, this, _Info2LinesManager);
			// Guide captions respond to taps only in full OSD; the progress bar and duration frame
			// are always wired, but ShowTimeshiftClick acts only in full OSD.
			if (_Views.OwnerAppWindow.VideoPanelManager.VideoPanelMode == EVideoPanelMode.FullOSD)
			{
				_Views._CurrentEpgCaption.GestureRecognizers.Add(new TapGestureRecognizer
				{
					Command = new Command(ShowEpgClick)
				});
				_Views._CurrentEpgDescription.GestureRecognizers.Add(new TapGestureRecognizer
				{
					Command = new Command(ShowEpgClick)
				});
				_Views._NextEpgCaption.GestureRecognizers.Add(new TapGestureRecognizer
				{
					Command = new Command(ShowEpgClick)
				});
				_Views._NextAfterNextEpgCaption.GestureRecognizers.Add(new TapGestureRecognizer
				{
					Command = new Command(ShowEpgClick)
				});
			}
			_Views._CurrentEpgProgressBar.GestureRecognizers.Add(new TapGestureRecognizer
			{
				Command = new Command(ShowTimeshiftClick)
			});
			_Views._EpgDurationFrame.GestureRecognizers.Add(new TapGestureRecognizer
			{
				Command = new Command(ShowTimeshiftClick)
			});
			_Views.OwnerAppWindow.OSD.LeftMenuVisibleChanged += OnLeftMenuVisibleChange;
			EpgInstance.MainStorage.ActiveTelecastChanged += OnActiveTelecastChanged;
			// The timeshift model calls back into OnChangedCurrentEpgEventByTimeshift when its
			// position moves, so the guide follows the timeshift position.
			_TimeShiftModel = new ChannelInfoTimeShiftModel(_Views.Zones.TimeshiftPanelZone, OnChangedCurrentEpgEventByTimeshift, CPC.Engines.Main.IsProgEngineWorking, isManualChannelInfo, _Views.OwnerAppWindow);
			// Indicators are skipped only when OSD buttons sit at the bottom in Linear mode;
			// _IndicatorsManager can therefore be null, which is why other methods check it.
			if (!CPC.Customization.GlobalUI.bOsdButtonsInBottom || _TimeShiftModel.OwnerAppWindow.VideoPanelManager.VideoPanelMode != EVideoPanelMode.Linear)
			{
				_IndicatorsManager = new IndicatorsManager(_Views.Zones.IndicatorsZone2, _TimeShiftModel, _MediaPropertiesState, _TimeShiftModel.OwnerAppWindow, !_Views.Zones.bIndicatorsInBottom, _Views.Zones.bSmallIndicatorsBottoms, UICIndicatorsManager.EButtons.All);
				_Views.Zones.RootView.SizeChanged += IndicatorsZone_SizeChanged;
			}
			_MediaPropertiesState.MediaPropertiesChanged += _MediaPropertiesState_MediaPropertiesChanged;
			UpdateTimeshiftVisibleAfterErrorChange += _TimeShiftModel._StateManager_UpdateTimeshiftVisibleAfterErrorChange;
			CPC.Engines.GraphStatus.OnPlaybackStatusChanged += PlaybackStatusChanged;
			CPC.Engines.CurrentChannelStore.OnUpdateCurrentChannelFields += UpdateChannelFields;
			_Views.OwnerAppWindow.DisplayState.OnScreenSizeChanged += RootView_SizeChanged;
			// The traffic chart setup and first status draw run later on the UI thread; _bWorking
			// is checked in case the model stopped before the callback ran.
			CPC.PlatformDepended.Sync.UIRunAsync(delegate
			{
				if (_bWorking)
				{
					_Views._TrafficChart.AdditionCreateInUiThread();
					UpdateStatus();
				}
			});
		}

		private void IndicatorsZone_SizeChanged(object sender, EventArgs e)
		{
			_IndicatorsManager.OnResize(_Views.Zones.RootView.Width, _Views.Zones.bSmallIndicatorsBottoms);
		}

		/// <summary>
		/// Recomputes size-dependent line limits first, then whether the next-guide panel still
		/// fits.
		/// </summary>
		private void RootView_SizeChanged(object sender, EventArgs e)
		{
			_State.UpdateSizeMode(_Views.OwnerAppWindow);
			UpdateSizeMode();
			UpdateVisibleOfNextAndNextAfterNextPanel();
		}

		public void OnDestroy()
		{
			CPC.Engines.CurrentChannelStore.OnUpdateCurrentChannelFields -= UpdateChannelFields;
			_Views.OwnerAppWindow.DisplayState.OnScreenSizeChanged -= RootView_SizeChanged;
			UpdateTimeshiftVisibleAfterErrorChange -= _TimeShiftModel._StateManager_UpdateTimeshiftVisibleAfterErrorChange;
			CPC.Engines.GraphStatus.OnPlaybackStatusChanged -= PlaybackStatusChanged;
			_MediaPropertiesState.MediaPropertiesChanged -= _MediaPropertiesState_MediaPropertiesChanged;
			_RecordInfoModel.OnDestroy();
			_TimeShiftModel.OnDestory();
			_MediaPropertiesState.Dispose();
			_LogoModel.OnDestroy();
			if (_Views._TrafficChart != null)
			{
				_Views._TrafficChart.OnDestroy();
			}
			_Views.OwnerAppWindow.OSD.LeftMenuVisibleChanged -= OnLeftMenuVisibleChange;
			EpgInstance.MainStorage.ActiveTelecastChanged -= OnActiveTelecastChanged;
			if (_IndicatorsManager != null)
			{
				_IndicatorsManager.OnDestroy();
			}
		}

		/// <summary>
		/// The lock serialises this with the UI callback below; that callback takes the same lock
		/// and rechecks _bWorking and bRecording, because either may change before it runs.
		/// </summary>
		public void OnTimer()
		{
			lock (this)
			{
				if (!_bWorking)
				{
					return;
				}
				_TimeShiftModel.OnTimer();
				_MediaPropertiesState.OnTimer();
				if (_State.bRecording)
				{
					CPC.PlatformDepended.Sync.UIRunAsync(delegate
					{
						lock (this)
						{
							if (_bWorking && _State.bRecording)
							{
								_RecordInfoModel.SetRecordSize();
							}
						}
					});
				}
			}
		}

		/// <summary>
		/// Full refresh for a new channel: it resets state, reapplies error state, clears and
		/// refills the status lines, then redraws the guide, status, caption and transponder.
		/// </summary>
		public void OnSetChannel()
		{
			Channel channel = CPC.Engines.CurrentChannelStore.UI_GetCurrent_Channel();
			_State.OnSetChannel();
			UpdateSizeMode();
			CPC.Engines.GraphStatus graphStatus = CPC.Engines.GraphStatus.g_CurrentStatus;
			UiOnError(graphStatus != null && graphStatus.IsError);
			if (_LogoModel != null)
			{
				_LogoModel.OnChannelChange();
			}
			if (_IndicatorsManager != null)
			{
				_IndicatorsManager.OnSetChannel();
			}
			_Info2LinesManager.OnSetChannel();
			BaseEngine.MediaProperties mediaInfo = _MediaPropertiesState.GetMediaInfo();
			if (mediaInfo != null)
			{
				_Info2LinesManager.ApplyMediaProperties(channel, mediaInfo);
			}
			UpdateGuide(DateTime.MinValue, null);
			UpdateStatus();
			string caption = ChannelInfoFunctions.PrepareChannelCaption(channel);
			_Views._ChannelCaptionText.Text = caption;
			// A caption longer than 33 characters switches the zones to long-caption mode; for
			// example, 34 characters gives true.
			_Views.Zones.bLongCaptionMode = caption.Length > 33;
			UpdateTransponder(channel);
		}

		/// <summary>
		/// The timeshift model gets first refusal; after that only F8 is handled, and only while in
		/// error state. Both press and release are consumed, but only the press retries the
		/// channel.
		/// </summary>
		public bool OnKeypress(UICKeyEventArgs args, out bool result)
		{
			if (_TimeShiftModel != null && _TimeShiftModel.OnKeypress(args, out result))
			{
				return true;
			}
			result = false;
			if (!_State.bLastErrorState)
			{
				return false;
			}
			if (args.UpdatedKey == MyKeycode.F8)
			{
				result = true;
				if (args.bIsDown)
				{
					ShortFunctions.DoTryChannelAgain();
				}
				return true;
			}
			return false;
		}

		/// <summary>
		/// Acts only when the state actually changes, so repeated calls with the same value do
		/// nothing.
		/// </summary>
		public void UiOnError(bool errorState)
		{
			if (_State.bLastErrorState != errorState)
			{
				_State.OnError(errorState);
				_Views._TrafficChart.OnError(errorState);
				_Views._TryAgainButton.IsVisible = errorState;
				_Views._CurrentEpgDescription.bForceHide = _State.bLastErrorState || _Views.OwnerAppWindow.DisplayState.bForceAllScreenOnSmallScreen;
				_Views._CurrentEpgCaption.bForceHide = _State.bLastErrorState;
				// The right panel returns only if it was wanted before the error, as recorded in
				// _bNeedNextEpgFrame.
				_Views.Zones.bRightPanelVisible = !_State.bLastErrorState && _bNeedNextEpgFrame;
				// While the timeshift control is tracking, the guide is left alone so the event
				// shown for the timeshift position is not overwritten.
				if (_TimeShiftModel != null && !_TimeShiftModel.IsTimeShiftControlTrackingMode)
				{
					UpdateGuide(DateTime.MinValue, null);
				}
				if (this.UpdateTimeshiftVisibleAfterErrorChange != null)
				{
					this.UpdateTimeshiftVisibleAfterErrorChange();
				}
				_Info2LinesManager.OnError(errorState);
				if (errorState)
				{
					_RecordInfoModel.SetRecordMode(isRecordMode: false, forceset: false);
				}
				else
				{
					// On recovery the stored recording state is reapplied with forceset, because
					// the error branch had switched record mode off.
					_RecordInfoModel.SetRecordMode(_RecordInfoModel.IsRecoringState, forceset: true);
				}
			}
		}

		public void OnChangedCurrentEpgEventByTimeshift(DateTime utcTime, EpgEvent ev)
		{
			if (ev == null)
			{
				UpdateGuide(utcTime, null);
			}
			else
			{
				UpdateGuide(utcTime, ev);
			}
		}

		private void _MediaPropertiesState_MediaPropertiesChanged(BaseEngine.MediaProperties mp)
		{
			_Info2LinesManager.ApplyMediaProperties(CPC.Engines.CurrentChannelStore.UI_GetCurrent_Channel(), mp);
		}

		/// <summary>
		/// Channel-field updates are treated as a full channel refresh and run on the UI thread.
		/// </summary>
		private void UpdateChannelFields(Channel ch)
		{
			CPC.PlatformDepended.Sync.UIRunAsync(delegate
			{
				OnSetChannel();
			});
		}

		private void PlaybackStatusChanged(BaseEngine.ENetworkConnectionStatus status)
		{
			CPC.PlatformDepended.Sync.UIRunAsync(delegate
			{
				if (_bWorking)
				{
					UpdateStatus();
				}
			});
		}

		/// <summary>
		/// The transponder line is empty, and so hidden, for a null channel, for HTTP and FILE
		/// tuners, and in portrait.
		/// </summary>
		private void UpdateTransponder(Channel channel)
		{
			string transponderCaption = channel != null && channel.m_TunerType != ETunerType.HTTP && channel.m_TunerType != ETunerType.FILE && !_Views.OwnerAppWindow.DisplayState.IsPortrait ? ChannelsInfoExt.GetTransponderCaption(channel) : string.Empty;
			_Views._TransponderText.Text = transponderCaption;
			_Views._TransponderText.IsVisible = !string.IsNullOrEmpty(transponderCaption);
		}

		/// <summary>
		/// Reads the current graph status. A change in error state is posted to UiOnError; the
		/// error text or the network status is written to the lines manager now. Exceptions are
		/// logged and not rethrown.
		/// </summary>
		private void UpdateStatus()
		{
			bool bError;
			try
			{
				bool isFileMode = IsFileMode;
				CPC.Engines.GraphStatus graphStatus = CPC.Engines.GraphStatus.g_CurrentStatus;
				string errorText = graphStatus != null ? graphStatus.GetNetworkConnectionStatusAsText(isFileMode) : "";
				bError = graphStatus != null && graphStatus.IsError;
				if (bError != _State.bLastErrorState)
				{
					CPC.PlatformDepended.Sync.UIRunAsync(delegate
					{
						if (_bWorking)
						{
							UiOnError(bError);
						}
					});
				}
				if (bError)
				{
					_Info2LinesManager.EnableErrorMode(errorText);
					_RecordInfoModel.SetRecordSize();
				}
				else
				{
					_Info2LinesManager.SetNotErrorNetStatusText(graphStatus != null ? graphStatus.GetNetworkConnectionStatusAsText(isFileMode) : "");
				}
			}
			catch (Exception e)
			{
				CPC.UILog.Log("Exception in UpdateStatus " + e.Message);
			}
		}

		/// <summary>
		/// Callers that do not track a timeshift position pass DateTime.MinValue and null.
		/// PrepareGuide supplies the current, next and after-next entries and the caption texts;
		/// the rest of the method decides what is shown.
		/// </summary>
		private void UpdateGuide(DateTime utcNow, EpgEvent ev)
		{
			if (!_bWorking)
			{
				return;
			}
			// Non-full OSD is passed as the bNotFullOsd argument of UpdateLinesMode and also hides
			// the progress bar.
			bool bNotFullOsd = _TimeShiftModel.OwnerAppWindow.VideoPanelManager.VideoPanelMode != EVideoPanelMode.FullOSD;
			bool isFileMode = IsFileMode;
			_bCurrentEpgPresent = false;
			Console.WriteLine("UpdateGuide " + isFileMode.ToString());
			ChannelInfoFunctions.PrepareGuide(utcNow, ev, isFileMode, out var RootG, out var RootGNext, out var RootGNextAfterNext, out var bProgressAllowed, out var StrCaption, out var StrDescription);
			SetCurrentEpgCaptionText(StrCaption);
			_Views._CurrentEpgDescription.SetTextAndToolTipAndHideIfEmpty(StrDescription);
			// The current guide entry counts as present only when it is non-null and not totally
			// empty.
			_bCurrentEpgPresent = RootG != null && !RootG.IsTotalEmpty;
			_Info2LinesManager.UpdateLinesMode(_State.SizeMode, _bCurrentEpgPresent, bNotFullOsd, isFileMode);
			// The progress frame needs GetEventDuration to allow it, full OSD, and the
			// minimum-OSD-info flag off.
			bool showProgress = ChannelInfoFunctions.GetEventDuration(RootG, bProgressAllowed, _State.bLastErrorState, out var leftText, out var number100);
			if (showProgress)
			{
				showProgress = showProgress && !bNotFullOsd && !_Views.OwnerAppWindow.DisplayState.bMinimumOsdInfo;
			}
			_Views._EpgDurationFrame.IsVisible = showProgress;
			if (showProgress)
			{
				_Views._EpgDurationLeftTextView.SetTextAndHideIfEmpty(leftText);
				_Views._CurrentEpgProgressBar.Value100 = number100;
			}
			// Caches the next entries and updates the right panel's visibility before their
			// captions are filled below.
			UpdateNextEpgFrame(RootGNext, RootGNextAfterNext);
			// Each caption reads as TimeString, a space, then Caption; a missing or totally empty
			// entry gives an empty string, which hides the view.
			_Views._NextEpgCaption.SetTextAndToolTipAndHideIfEmpty((RootGNext == null || RootGNext.IsTotalEmpty) ? "" : (RootGNext.TimeString + " " + RootGNext.Caption));
			_Views._NextAfterNextEpgCaption.SetTextAndToolTipAndHideIfEmpty((RootGNextAfterNext == null || RootGNextAfterNext.IsTotalEmpty) ? "" : (RootGNextAfterNext.TimeString + " " + RootGNextAfterNext.Caption));
		}

		private void UpdateEpgDurationFrameVisible()
		{
		}

		/// <summary>
		/// Outside full OSD an empty caption becomes a single space, so the caption view is never
		/// given an empty string there.
		/// </summary>
		private void SetCurrentEpgCaptionText(string s)
		{
			if (string.IsNullOrEmpty(s) && _TimeShiftModel.OwnerAppWindow.VideoPanelManager.VideoPanelMode != EVideoPanelMode.FullOSD)
			{
				s = " ";
			}
			_Views._CurrentEpgCaption.SetTextAndToolTipAndHideIfEmpty(s);
		}

		/// <summary>
		/// Opens the guide only for a non-empty channel ID that the main guide storage can find.
		/// </summary>
		private void ShowEpgClick()
		{
			ChannelID channelID = CPC.Engines.CurrentChannelStore.UI_GetCurrent_ChannelID(BaseEngine.GraphID.Current());
			if (!channelID.IsEmpty() && EpgInstance.MainStorage.FindGlobal(channelID) != null)
			{
				SwitchToGuide.ShowGuide(false);
			}
		}

		private void ShowTimeshiftClick()
		{
			if (_Views.OwnerAppWindow.VideoPanelManager.VideoPanelMode == EVideoPanelMode.FullOSD)
			{
				_Views.OwnerAppWindow.OSD.ToNoneOrRecordMode();
				_Views.OwnerAppWindow.OSD.ShowTimeshift(true);
			}
		}

		/// <summary>
		/// Guide changes are applied on the UI thread, except while the timeshift control is
		/// tracking a position.
		/// </summary>
		private void OnActiveTelecastChanged(EpgDataStorage storage, EpgDataChangedEventArgs e)
		{
			CPC.PlatformDepended.Sync.UIRunAsync(delegate
			{
				if (_bWorking && !_TimeShiftModel.IsTimeShiftControlTrackingMode)
				{
					UpdateGuide(DateTime.MinValue, null);
				}
			});
		}

		/// <summary>
		/// _bWorking is checked before posting; the right panel is then recomputed from the cached
		/// entries, since it stays hidden while the left menu is open.
		/// </summary>
		private void OnLeftMenuVisibleChange(bool vis)
		{
			if (_bWorking)
			{
				CPC.PlatformDepended.Sync.UIRunAsync(delegate
				{
					UpdateNextEpgFrame(_LastUpdateNextEpgFrameNext, _LastUpdateNextEpgFrameAfterNext);
				});
			}
		}

		private void UpdateNextEpgFrame(UICurrentEventEx next, UICurrentEventEx afternext)
		{
			_LastUpdateNextEpgFrameNext = next;
			_LastUpdateNextEpgFrameAfterNext = afternext;
			UpdateVisibleOfNextAndNextAfterNextPanel();
		}

		/// <summary>
		/// The panel is shown only if the window state allows it, at least one cached entry is
		/// non-empty, and the left menu is hidden. Returns whether the visibility actually changed.
		/// </summary>
		private bool UpdateVisibleOfNextAndNextAfterNextPanel()
		{
			bool bShowRightPanel = ChannelInfoModelState.IsPossibleNextEpgRightPanel(_Views.OwnerAppWindow);
			if (bShowRightPanel)
			{
				bShowRightPanel = (_LastUpdateNextEpgFrameAfterNext != null && !_LastUpdateNextEpgFrameAfterNext.IsTotalEmpty) || (_LastUpdateNextEpgFrameNext != null && !_LastUpdateNextEpgFrameNext.IsTotalEmpty);
				bShowRightPanel = bShowRightPanel && !_bIsLeftMenuVisible;
			}
			bool bWasRightPanelVisible = _Views.Zones.bRightPanelVisible;
			SetNextEpgFrameVisible(bShowRightPanel);
			return bWasRightPanelVisible != _Views.Zones.bRightPanelVisible;
		}

		/// <summary>
		/// Records the wish, while an active error keeps the panel hidden regardless.
		/// </summary>
		private void SetNextEpgFrameVisible(bool v)
		{
			_bNeedNextEpgFrame = v;
			_Views.Zones.bRightPanelVisible = v && !_State.bLastErrorState;
		}

		/// <summary>
		/// For files longer than one second, shows elapsed time over total length; for example,
		/// begin 10:00, end 10:30 and now 10:05 give 5 minutes over 30 minutes in
		/// FlexTimeStringLocal format. Otherwise a single space is written. Pass uiThread false
		/// from other threads so the write is posted.
		/// </summary>
		internal void UpdateFileTimeState(bool uiThread, DateTime nowTime)
		{
			string text = "";
			TimeSpan fileDuration = CPC.Engines.HybridTimeShift._m.UtcEndTime - CPC.Engines.HybridTimeShift._m.UtcBeginTime;
			if (fileDuration > TimeSpan.FromSeconds(1.0))
			{
				if (!string.IsNullOrEmpty(text))
				{
					text += ", ";
				}
				TimeSpan elapsed = nowTime - CPC.Engines.HybridTimeShift._m.UtcBeginTime;
				text += $"{TimeFormat.FlexTimeStringLocal(elapsed)} / {TimeFormat.FlexTimeStringLocal(fileDuration)}";
			}
			if (text == "")
			{
				text = " ";
			}
			if (uiThread)
			{
				_Views._CurrentEpgDescription.SetTextAndToolTipAndHideIfEmpty(text);
			}
			else
			{
				CPC.PlatformDepended.Sync.UIRunAsync(delegate
				{
					if (_bWorking)
					{
						_Views._CurrentEpgDescription.SetTextAndToolTipAndHideIfEmpty(text);
					}
				});
			}
		}

		/// <summary>
		/// Works out the line limit for the current-guide description. It starts at 4 and is left
		/// at 4 on error or outside full OSD. RadioTop2 gives 1 and SmallTv gives 2; screens under
		/// 450 dip cap it at 2 and under 350 dip at 1. For example, Normal at 300 dip goes 4, then
		/// 2, then 1.
		/// </summary>
		public void UpdateSizeMode()
		{
			DisplayState displayState = _Views.OwnerAppWindow.DisplayState;
			_State.UpdateSizeMode(_Views.OwnerAppWindow);
			CPC.Engines.CurrentChannelStore.UI_GetCurrent_Channel();
			CPC.Engines.GraphStatus graphStatus = CPC.Engines.GraphStatus.g_CurrentStatus;
			bool bError = graphStatus != null && graphStatus.IsError;
			bool bNotFullOsd = _TimeShiftModel.OwnerAppWindow.VideoPanelManager.VideoPanelMode != EVideoPanelMode.FullOSD;
			int maxLines = 4;
			if (!bError && !bNotFullOsd)
			{
				switch (_State.SizeMode)
				{
				case ChannelInfoModelState.EChannelInfoSizeMode.RadioTop2:
					maxLines = 1;
					break;
				case ChannelInfoModelState.EChannelInfoSizeMode.SmallTv:
					maxLines = 2;
					break;
				}
				if (displayState.ScreenHeightDip < 450f)
				{
					maxLines = Math.Min(2, maxLines);
				}
				if (displayState.ScreenHeightDip < 350f)
				{
					maxLines = Math.Min(1, maxLines);
				}
			}
			_Views._CurrentEpgDescription.bForceHide = _State.bLastErrorState || displayState.bMinimumOsdInfo;
			_Views._CurrentEpgDescription.MaxLines = maxLines;
			// Only full OSD with minimum info turns this off.
			bVideoChInfoAndTransponderInfoForMoreThenSmallSize = !displayState.bMinimumOsdInfo || bNotFullOsd;
			// Must come after the flag above, because UpdateLinesMode reads it.
			_Info2LinesManager.UpdateLinesMode(_State.SizeMode, _bCurrentEpgPresent, bNotFullOsd, IsFileMode);
			_Views._TransponderText.IsVisible = bVideoChInfoAndTransponderInfoForMoreThenSmallSize;
			UpdateNextEpgMaxLines(maxLines);
			if (_TimeShiftModel != null)
			{
				_TimeShiftModel.OnUpdateSize(_Views.OwnerAppWindow.IUIMainApi_VideoPanel_GetMode());
			}
		}

		/// <summary>
		/// Maps the description limit to the next-entry captions: 4 becomes 3, 1 stays 1, and 2
		/// stays 2.
		/// </summary>
		private void UpdateNextEpgMaxLines(int maxlines)
		{
			if (maxlines == 4)
			{
				maxlines = 3;
			}
			else if (maxlines == 1)
			{
				maxlines = 1;
			}
			else
			{
				maxlines = 2;
			}
			_Views._NextAfterNextEpgCaption.MaxLines = _Views._NextEpgCaption.MaxLines = maxlines;
		}
	}
}
