// Stand-in for the TV device behind the engine (tuner, player, decoder): it knows the channels, their
// guide events and the video size of each, as read from a plain text data file (format in README),
// and keeps what the program sets on it (display size).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace Stubs
{
	public partial class TvDevice
	{
		public class DeviceChannel
		{
			public int Number;
			public string Name;
			public string Tuner;
			public int Zoom;
			public int VideoWidth, VideoHeight;
			/// <summary>The display aspect the decoder reports: WxH/X:Y in the file, else W:H.</summary>
			public int AspectX, AspectY;
			public bool Recording;
			public List<DeviceEvent> Events = new List<DeviceEvent>();
		}

		public class DeviceEvent
		{
			public DateTime UtcStart, UtcEnd;
			public string Title;
		}

		public static TvDevice Current = new TvDevice();

		public List<DeviceChannel> Channels = new List<DeviceChannel>();
		public int DisplayWidthPx, DisplayHeightPx;

		/// <summary>Reads the data file: "channel NUM TUNER WxH[/X:Y] ZOOM REC NAME..." and
		/// "event NUM yyyy-MM-ddTHH:mm MINUTES TITLE..." (times in UTC); '#' starts a comment.</summary>
		public static TvDevice Load(string path)
		{
			TvDevice d = new TvDevice();
			int lineNumber = 0;
			foreach (string raw in File.ReadAllLines(path))
			{
				lineNumber++;
				string line = raw.Trim();
				if (line.Length == 0 || line.StartsWith("#"))
					continue;
				string[] p = line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
				try
				{
					if (p[0] == "channel")
					{
						string[] wh = p[3].Split('x', '/', ':');
						d.Channels.Add(new DeviceChannel
						{
							Number = int.Parse(p[1]), Tuner = p[2], VideoWidth = int.Parse(wh[0]), VideoHeight = int.Parse(wh[1]),
							AspectX = int.Parse(wh[wh.Length > 2 ? 2 : 0]), AspectY = int.Parse(wh[wh.Length > 2 ? 3 : 1]),
							Zoom = int.Parse(p[4]), Recording = p[5] == "rec", Name = string.Join(" ", p, 6, p.Length - 6)
						});
					}
					else if (p[0] == "event")
					{
						DateTime start = ParseUtc(p[2]);
						d.FindChannel(int.Parse(p[1])).Events.Add(new DeviceEvent
						{
							UtcStart = start, UtcEnd = start.AddMinutes(int.Parse(p[3])), Title = string.Join(" ", p, 4, p.Length - 4)
						});
					}
					else if (!d.LoadInfoRecord(p) && !d.LoadSchedulerRecord(p))
						throw new FormatException("unknown record " + p[0]);
				}
				catch (Exception e) when (!(e is FormatException && e.Message.StartsWith("line")))
				{
					throw new FormatException("line " + lineNumber + ": " + e.Message);
				}
			}
			return d;
		}

		static DateTime ParseUtc(string time)
		{
			return DateTime.SpecifyKind(DateTime.ParseExact(time, "yyyy-MM-ddTHH:mm", CultureInfo.InvariantCulture), DateTimeKind.Utc);
		}

		/// <summary>The channel playing now: the first in the file until the program switches.</summary>
		public DeviceChannel CurrentChannel => _Current ?? (Channels.Count > 0 ? Channels[0] : null);
		DeviceChannel _Current;

		public void SwitchChannel(int number)
		{
			_Current = FindChannel(number);
		}

		public DeviceChannel FindChannel(int number)
		{
			return Channels.Find(c => c.Number == number) ?? throw new KeyNotFoundException("no channel " + number);
		}

		public void SetDisplaySize(int w, int h)
		{
			DisplayWidthPx = w;
			DisplayHeightPx = h;
		}
	}
}
