/*
 * Three helpers of the channel info panel. The logo view is shown only while a current channel
 * exists. A REC label is put into the second indicators zone and removed on destroy. A poller
 * reads the device channel's video size on each timer tick and raises an event when the size
 * changes. In file mode the poller also refreshes the owner's file time on each tick.
 */
using System;
using BaseTypes;
using UIC.OSD.ChannelInfo;
using Xamarin.Forms;

namespace PriroRel.OSD.ChannelInfo
{
	/// <summary>The channel logo; logos are blank placeholders here.</summary>
	internal class ChannelInfoLogoModel
	{
		View _LogoView;

		public ChannelInfoLogoModel(View logoView)
		{
			_LogoView = logoView;
		}

		public void OnChannelChange()
		{
			// Re-evaluated each time this is called; with no current channel the logo is hidden.
			_LogoView.IsVisible = CPC.Engines.CurrentChannelStore.UI_GetCurrent_Channel() != null;
		}

		public void OnDestroy()
		{
		}
	}

	/// <summary>The record mark of the channel info: "REC" while the channel is recorded.</summary>
	internal class ChannelInfoRecordInfoModel
	{
		ChannelInfoViews _Views;
		ChannelInfoModelState _State;
		Label _RecordText = new Label { StyleId = "Record", Text = "REC", TextColor = Color.Red, IsVisible = false };

		public ChannelInfoRecordInfoModel(ChannelInfoViews views, ChannelInfoModelState state, ChannelInfoModel owner, Info2LinesManager lines)
		{
			_Views = views;
			_State = state;
			// The label starts hidden and is added here, so OnDestroy must run to take it back out
			// of the zone.
			_Views.Zones.IndicatorsZone2.Children.Add(_RecordText);
		}

		public bool IsRecoringState
		{
			get
			{
				Stubs.TvDevice.DeviceChannel dc = Stubs.TvDevice.Current.CurrentChannel;
				// False while no device channel is current.
				return dc != null && dc.Recording;
			}
		}

		public void SetRecordMode(bool isRecordMode, bool forceset)
		{
			// forceset writes the visibility even when it already matches the wanted state.
			if (forceset || _RecordText.IsVisible != isRecordMode)
				_RecordText.IsVisible = isRecordMode;
		}

		/// <summary>The mark follows the recording state; hidden during an error.</summary>
		public void SetRecordSize()
		{
			_RecordText.IsVisible = _State.bRecording && !_State.bLastErrorState;
		}

		public void OnDestroy()
		{
			_Views.Zones.IndicatorsZone2.Children.Remove(_RecordText);
		}
	}

	/// <summary>Follows the decoder's media properties on the timer, and the file time in file mode.</summary>
	internal class MediaPropertiesState : IDisposable
	{
		public delegate void MediaPropertiesChangedHandler(BaseEngine.MediaProperties mp);

		ChannelInfoModel _Owner;
		BaseEngine.MediaProperties _Last;

		public event MediaPropertiesChangedHandler MediaPropertiesChanged;

		public MediaPropertiesState(ChannelInfoModel owner)
		{
			_Owner = owner;
		}

		public BaseEngine.MediaProperties GetMediaInfo()
		{
			Stubs.TvDevice.DeviceChannel dc = Stubs.TvDevice.Current.CurrentChannel;
			// Only the width and height are filled; with no current device channel the result is
			// null.
			return dc == null ? null : new BaseEngine.MediaProperties { VideoWidth = dc.VideoWidth, VideoHeight = dc.VideoHeight };
		}

		/// <summary>"1920x1080"; "Audio" with no video.</summary>
		public string GetInfoText(Channel channel, BaseEngine.MediaProperties emi, bool isFileMode, bool full)
		{
			// A zero height counts as audio only, whatever the width.
			return emi.VideoHeight == 0 ? "Audio" : emi.VideoWidth + "x" + emi.VideoHeight;
		}

		public void OnTimer()
		{
			BaseEngine.MediaProperties mp = GetMediaInfo();
			// A null reading keeps the last one; a change in either dimension replaces it.
			if (mp != null && (_Last == null || _Last.VideoWidth != mp.VideoWidth || _Last.VideoHeight != mp.VideoHeight))
			{
				// The first reading only sets the baseline, so no event fires for it; e.g.
				// 1920x1080 then 1280x720 raises one event, with 1280x720.
				bool first = _Last == null;
				_Last = mp;
				if (!first)
					MediaPropertiesChanged?.Invoke(mp);
			}
			// Runs on every tick in file mode, even when the size did not change.
			if (_Owner.IsFileMode)
				_Owner.UpdateFileTimeState(false, DateTime.UtcNow);
		}

		public void Dispose()
		{
		}
	}
}
