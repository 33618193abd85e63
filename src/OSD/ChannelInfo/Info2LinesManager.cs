/*
 * Manages the two status text views of the channel overlay, _ChFormatOrErrorText and
 * _NetworkStateOrHintText, in one-line or two-line layout. In two-line layout the network status
 * has its own view; in one-line layout it shares the first view with the channel-format text and
 * takes priority there. Error mode shows the error text in the error colour in the first view and
 * a hint in the second. The last format and network texts are cached so a layout change or error
 * recovery can restore them.
 */
using System;
using BaseTypes;
using UIC.OSD.ChannelInfo;

namespace PriroRel.OSD.ChannelInfo
{
	internal class Info2LinesManager
	{
		private enum E2LinesMode
		{
			/// <summary>
			/// Starts as Unknow, so the first UpdateLinesMode call always differs and applies a
			/// layout.
			/// </summary>
			Unknow,
			OneLine,
			TwoLines
		}

		private E2LinesMode _2LinesMode;

		private bool bErrorMode;

		private const bool bForceSecondLineForError = false;

		/// <summary>
		/// Cached texts, restored by UpdateLinesMode and OnError; cleared on channel change.
		/// </summary>
		private string _LastChannelFormatText = "";

		private string _LastNetworkStateText = "";

		private ChannelInfoViews _Views;

		private ChannelInfoModel _Owner;

		public Info2LinesManager(ChannelInfoViews views, ChannelInfoModel owner)
		{
			_Views = views;
			_Owner = owner;
		}

		public void OnSetChannel()
		{
			bErrorMode = false;
			_LastChannelFormatText = "";
			_LastNetworkStateText = "";
			_Views._NetworkStateOrHintText.Text = "";
			_Views._ChFormatOrErrorText.Text = "";
			_Views._ChFormatOrErrorText.TextColor = ProgSharedRes.MyColors.MainColor;
		}

		/// <summary>
		/// Returns false and changes nothing if the layout is unchanged. On a change it clears both
		/// views in error mode, or otherwise re-applies the cached texts in the new layout, then
		/// updates visibility.
		/// </summary>
		public bool UpdateLinesMode(ChannelInfoModelState.EChannelInfoSizeMode sizeMode, bool bCurrentEpgPresent, bool bNotFullOsd, bool isFile)
		{
			// Two lines for radio-right, unknown size, or normal size with no current guide entry.
			// The more-than-small-size flag forces two lines and file playback forces one, in that
			// order.
			bool bTwoLines = sizeMode == ChannelInfoModelState.EChannelInfoSizeMode.RadioRight || sizeMode == ChannelInfoModelState.EChannelInfoSizeMode.Unknow || (!bCurrentEpgPresent && sizeMode == ChannelInfoModelState.EChannelInfoSizeMode.Normal);
			if (_Owner.bVideoChInfoAndTransponderInfoForMoreThenSmallSize)
			{
				bTwoLines = true;
			}
			if (isFile)
			{
				bTwoLines = false;
			}
			E2LinesMode e2LinesMode = !bTwoLines ? E2LinesMode.OneLine : E2LinesMode.TwoLines;
			if (e2LinesMode == _2LinesMode)
			{
				return false;
			}
			_2LinesMode = e2LinesMode;
			if (bErrorMode)
			{
				_Views._ChFormatOrErrorText.Text = "";
				_Views._NetworkStateOrHintText.Text = "";
			}
			else
			{
				SetNetworkStateText(_LastNetworkStateText);
				SetChannelFormatText(_LastChannelFormatText);
			}
			UpdateChFormatOrErrorTextVisible(bErrorMode);
			UpdateNetworkStateOrHintTextVisible();
			return true;
		}

		public void EnableErrorMode(string s)
		{
			bErrorMode = true;
			_Views._ChFormatOrErrorText.TextColor = ProgSharedRes.MyColors.ErrorColor;
			// Error text is shown even when the owner's size flag would otherwise hide this view.
			UpdateChFormatOrErrorTextVisible(isError: true);
			_Views._ChFormatOrErrorText.Text = s;
		}

		/// <summary>
		/// Ignored in error mode. In one-line layout the text is written only when there is no
		/// network text, so network status keeps the shared line.
		/// </summary>
		public void SetChannelFormatText(string s)
		{
			if (!bErrorMode)
			{
				_Views._ChFormatOrErrorText.TextColor = ProgSharedRes.MyColors.MainColor;
				UpdateChFormatOrErrorTextVisible(isError: false);
				if (string.IsNullOrEmpty(_LastNetworkStateText) || _2LinesMode == E2LinesMode.TwoLines)
				{
					_Views._ChFormatOrErrorText.Text = s;
				}
			}
		}

		private void UpdateChFormatOrErrorTextVisible(bool isError)
		{
			_Views._ChFormatOrErrorText.IsVisible = _Owner.bVideoChInfoAndTransponderInfoForMoreThenSmallSize || isError;
		}

		public void SetNetworkStateText(string s)
		{
			if (_2LinesMode == E2LinesMode.TwoLines)
			{
				// In two-line layout an empty status becomes a single space; in one-line layout
				// the status overwrites the shared first view.
				_Views._NetworkStateOrHintText.SetTextAndHideIfEmpty((string.IsNullOrEmpty(s) && _2LinesMode == E2LinesMode.TwoLines) ? " " : s);
			}
			else
			{
				_Views._ChFormatOrErrorText.Text = s;
			}
		}

		public void SetErrorHintText(string s)
		{
			if (bErrorMode && _2LinesMode == E2LinesMode.TwoLines)
			{
				_Views._NetworkStateOrHintText.SetTextAndHideIfEmpty((string.IsNullOrEmpty(s) && _2LinesMode == E2LinesMode.TwoLines) ? " " : s);
			}
		}

		private void UpdateNetworkStateOrHintTextVisible()
		{
			_Views._NetworkStateOrHintText.IsVisible = _2LinesMode == E2LinesMode.TwoLines;
		}

		/// <summary>
		/// Leaving error mode: the status is cached and shown, and in one-line layout an empty
		/// status lets the cached format text back into the shared line.
		/// </summary>
		public void SetNotErrorNetStatusText(string netState)
		{
			bErrorMode = false;
			_LastNetworkStateText = netState;
			SetNetworkStateText(netState);
			if (!bErrorMode && string.IsNullOrEmpty(netState) && _2LinesMode == E2LinesMode.OneLine)
			{
				SetChannelFormatText(_LastChannelFormatText);
			}
		}

		public void OnError(bool errorState)
		{
			bErrorMode = errorState;
			if (errorState)
			{
				SetErrorHintText(ChannelInfoFunctions.GetErrorHintStr());
			}
			else
			{
				SetNetworkStateText(_LastNetworkStateText);
				SetChannelFormatText(_LastChannelFormatText);
			}
		}

		/// <summary>
		/// An empty result becomes a single space, and the text is cached even in error mode so it
		/// can be restored later. The view write is posted to the UI thread and checks the owner's
		/// _bWorking; exceptions are logged.
		/// </summary>
		public void ApplyMediaProperties(Channel channel, BaseEngine.MediaProperties emi)
		{
			string mediaInfoText = "";
			try
			{
				mediaInfoText = _Owner.MediaPropertiesState.GetInfoText(channel, emi, _Owner.IsFileMode, false);
				if (mediaInfoText == "")
				{
					mediaInfoText = " ";
				}
				_LastChannelFormatText = mediaInfoText;
				if (!bErrorMode)
				{
					CPC.PlatformDepended.Sync.UIRunAsync(delegate
					{
						if (_Owner._bWorking)
						{
							SetChannelFormatText(mediaInfoText);
						}
					});
				}
			}
			catch (Exception e)
			{
				CPC.UILog.Log("Exception in UpdateFormatInfo " + e.Message);
			}
		}
	}
}
