/*
 * Holds guide events as UTC start and end times with a text, and builds list rows that carry only
 * a day caption as their name.
 */
using System;

namespace BaseTypes
{
	public partial class EpgEventText
	{
		public string Name;
		public string Description;
	}

	public partial class EpgEvent
	{
		public DateTime UtcTime;
		public DateTime UtcEndTime;
		public EpgEventText Text = new EpgEventText();
		/// <summary>Not a telecast: a list row that carries a day's caption.</summary>
		public bool IsFakeEventForDayHeader;

		public static EpgEvent CreateFakeEventForDayHeader(string caption)
		{
			return new EpgEvent { IsFakeEventForDayHeader = true, Text = new EpgEventText { Name = caption } };
		}

		/// <summary>
		/// Ignores the language and returns the event's one Text.
		/// </summary>
		public EpgEventText GetDefaultEpgText(string language)
		{
			return Text;
		}
	}
}
