using System;
using BaseTypes;

namespace CPC.Engines
{
	public static partial class Main
	{
		/// <summary>True while the player device has a channel to play.</summary>
		public static bool IsProgEngineWorking => Stubs.TvDevice.Current.CurrentChannel != null;
	}

	/// <summary>The playback state of the main player: an error or the network state.</summary>
	public partial class GraphStatus
	{
		public static event Action<BaseEngine.ENetworkConnectionStatus> OnPlaybackStatusChanged;

		string _ErrorText;

		/// <summary>The state of the channel that plays now, read from the device.</summary>
		public static GraphStatus g_CurrentStatus => new GraphStatus { _ErrorText = Stubs.TvDevice.Current.CurrentError };

		public bool IsError => _ErrorText != null;

		public BaseEngine.ENetworkConnectionStatus Status => IsError ? BaseEngine.ENetworkConnectionStatus.Error : BaseEngine.ENetworkConnectionStatus.Connected;

		public string GetNetworkConnectionStatusAsText(bool isFileMode)
		{
			return IsError ? _ErrorText : "";
		}

		internal static void RaisePlaybackStatusChanged()
		{
			OnPlaybackStatusChanged?.Invoke(g_CurrentStatus.Status);
		}
	}

	/// <summary>Playback of a file or of a live channel's buffer; IsFile2 while a file plays.</summary>
	public partial class HybridTimeShift
	{
		public static HybridTimeShift _m = new HybridTimeShift();

		public bool IsFile2
		{
			get
			{
				Stubs.TvDevice.DeviceChannel dc = Stubs.TvDevice.Current.CurrentChannel;
				return dc != null && CurrentChannelStore.GetChannel(dc).m_TunerType == ETunerType.FILE;
			}
		}

		public DateTime UtcBeginTime => Stubs.TvDevice.Current.PlayStartUtc;

		/// <summary>The file's end on the same clock as UtcBeginTime; the begin time when the length is unknown.</summary>
		public DateTime UtcEndTime
		{
			get
			{
				Stubs.TvDevice.DeviceChannel dc = Stubs.TvDevice.Current.CurrentChannel;
				int minutes = 0;
				if (dc != null)
					Stubs.TvDevice.Current.FileMinutes.TryGetValue(dc.Number, out minutes);
				return UtcBeginTime.AddMinutes(minutes);
			}
		}
	}
}

namespace CPC.Customization
{
	public static partial class GlobalUI
	{
		/// <summary>The OSD buttons sit at the bottom of the screen rather than in the panels.</summary>
		public static bool bOsdButtonsInBottom;
	}
}

namespace CPC
{
	public static partial class UILog
	{
		public static void Log(string s)
		{
			System.Diagnostics.Debug.WriteLine(s);
		}
	}
}
