using System;
using System.Collections.Generic;
using BaseTypes;

namespace EPG
{
	public static partial class EpgInstance
	{
		public static readonly EPG.Data.EpgDataStorage MainStorage = new EPG.Data.EpgDataStorage();
	}
}

namespace EPG.Data
{
	public class EpgDataChangedEventArgs : EventArgs
	{
		public ChannelID ChannelID;
	}

	public delegate void EpgDataChangedEventHandler(EpgDataStorage storage, EpgDataChangedEventArgs e);

	/// <summary>The events of one channel, in time order; lock csEvents while reading.</summary>
	public partial class EpgEventList
	{
		public readonly object csEvents = new object();
		public List<EpgEvent> Events = new List<EpgEvent>();
	}

	public partial class EpgChannel
	{
		public Channel0 OrigenalChannel;
		EpgEventList _Events = new EpgEventList();

		public EpgEventList GetEventsOrArchiveTimeline()
		{
			return _Events;
		}
	}

	/// <summary>The guide data of all channels, filled from the TV device's events.</summary>
	public partial class EpgDataStorage
	{
		public string MainBaseDefaultLanguage = "";
		/// <summary>Raised when the running telecast or the events of a channel change.</summary>
		public event EpgDataChangedEventHandler ActiveTelecastChanged;

		readonly Dictionary<int, EpgChannel> _Channels = new Dictionary<int, EpgChannel>();
		Stubs.TvDevice _Device;

		/// <summary>The channel's guide, or null when the channel has no events.</summary>
		public EpgChannel FindGlobal(ChannelID id)
		{
			lock (_Channels)
			{
				if (_Device != Stubs.TvDevice.Current)
				{
					_Channels.Clear();
					_Device = Stubs.TvDevice.Current;
				}
				if (_Channels.TryGetValue(id.m_Number, out EpgChannel ec))
					return ec;
				Stubs.TvDevice.DeviceChannel dc = Stubs.TvDevice.Current.Channels.Find(c => c.Number == id.m_Number);
				if (dc == null || dc.Events.Count == 0)
					return null;
				ec = new EpgChannel { OrigenalChannel = CPC.Engines.CurrentChannelStore.GetChannel(dc) };
				EpgEventList list = ec.GetEventsOrArchiveTimeline();
				foreach (Stubs.TvDevice.DeviceEvent de in dc.Events)
					list.Events.Add(new EpgEvent { UtcTime = de.UtcStart, UtcEndTime = de.UtcEnd, Text = new EpgEventText { Name = de.Title } });
				list.Events.Sort((a, b) => a.UtcTime.CompareTo(b.UtcTime));
				_Channels[id.m_Number] = ec;
				return ec;
			}
		}

		public void OnDataChanged(ChannelID id)
		{
			lock (_Channels)
				_Channels.Remove(id.m_Number);
			ActiveTelecastChanged?.Invoke(this, new EpgDataChangedEventArgs { ChannelID = id });
		}
	}
}
