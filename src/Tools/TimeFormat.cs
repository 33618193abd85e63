using System;

namespace PriroRel.Tools
{
	public static partial class TimeFormat
	{
		/// <summary>"m:ss" under an hour, else "h:mm:ss", e.g. "5:00" and "1:30:00".</summary>
		public static string FlexTimeStringLocal(TimeSpan t)
		{
			if (t < TimeSpan.Zero)
				t = TimeSpan.Zero;
			return t.TotalHours >= 1 ? $"{(int)t.TotalHours}:{t.Minutes:00}:{t.Seconds:00}" : $"{t.Minutes}:{t.Seconds:00}";
		}
	}
}
