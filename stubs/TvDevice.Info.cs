// Stand-in for the TV device's tuner and player state that the channel info reads: the transponder
// of each channel, the error a channel fails with, the length of a played file and when playback
// started. Data file records: "transponder NUM TEXT...", "error NUM TEXT...", "length NUM MINUTES".
using System;
using System.Collections.Generic;

namespace Stubs
{
	public partial class TvDevice
	{
		public Dictionary<int, string> Transponders = new Dictionary<int, string>();
		public Dictionary<int, string> Errors = new Dictionary<int, string>();
		public Dictionary<int, int> FileMinutes = new Dictionary<int, int>();
		public DateTime PlayStartUtc = DateTime.UtcNow;

		/// <summary>The error the current channel fails with, or null while it plays.</summary>
		public string CurrentError => CurrentChannel != null && Errors.TryGetValue(CurrentChannel.Number, out string e) ? e : null;

		/// <summary>Tunes to the channel and starts playing it from its beginning.</summary>
		public void StartPlayback(int number)
		{
			SwitchChannel(number);
			PlayStartUtc = DateTime.UtcNow;
			Stopped = false;
		}

		/// <summary>True after the program stopped the player, until it plays a channel again.</summary>
		public bool Stopped;

		public void StopPlayback()
		{
			Stopped = true;
		}

		bool LoadInfoRecord(string[] p)
		{
			int number = int.Parse(p[1]);
			string text = string.Join(" ", p, 2, p.Length - 2);
			switch (p[0])
			{
				case "transponder": Transponders[number] = text; return true;
				case "error": Errors[number] = text; return true;
				case "length": FileMinutes[number] = int.Parse(text); return true;
			}
			return false;
		}
	}
}
