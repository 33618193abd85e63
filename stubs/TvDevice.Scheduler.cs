// Stand-in for the TV device's recorder: the recording and reminder tasks set on its channels and
// how many hours of past telecasts each channel's provider keeps (its archive). Data file records:
// "record NUM yyyy-MM-ddTHH:mm MINUTES", "remind NUM yyyy-MM-ddTHH:mm", "archive NUM HOURS" (UTC).
using System;
using System.Collections.Generic;

namespace Stubs
{
	public partial class TvDevice
	{
		public class DeviceTask
		{
			public int ChannelNumber;
			public DateTime UtcStart, UtcEnd;
			/// <summary>A reminder only shows a message at its start; else the task records.</summary>
			public bool Reminder;
		}

		public List<DeviceTask> Tasks = new List<DeviceTask>();
		public Dictionary<int, int> ArchiveHours = new Dictionary<int, int>();

		bool LoadSchedulerRecord(string[] p)
		{
			if (p[0] == "archive")
			{
				ArchiveHours[int.Parse(p[1])] = int.Parse(p[2]);
				return true;
			}
			if (p[0] != "record" && p[0] != "remind")
				return false;
			DateTime start = ParseUtc(p[2]);
			bool reminder = p[0] == "remind";
			Tasks.Add(new DeviceTask { ChannelNumber = int.Parse(p[1]), UtcStart = start, UtcEnd = reminder ? start : start.AddMinutes(int.Parse(p[3])), Reminder = reminder });
			return true;
		}
	}
}
