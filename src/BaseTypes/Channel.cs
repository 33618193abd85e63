using System;

namespace BaseTypes
{
	public enum ETunerType
	{
		DVB,
		HTTP,
		FILE
	}

	/// <summary>Identifies a channel by its number; the empty id (0) is no channel.</summary>
	public partial struct ChannelID
	{
		public int m_Number;

		public ChannelID(int number)
		{
			m_Number = number;
		}

		public bool IsEmpty()
		{
			return m_Number == 0;
		}

		public int CompareIDes(ChannelID other)
		{
			return m_Number.CompareTo(other.m_Number);
		}
	}

	public partial class Channel0
	{
		public ChannelID m_ID;
		public string m_Name;
	}

	public partial class Channel : Channel0
	{
		public ETunerType m_TunerType;
		/// <summary>The channel's own zoom in percent.</summary>
		public int m_Zoom;
	}
}
