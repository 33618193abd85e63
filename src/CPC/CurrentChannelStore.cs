using System;
using System.Collections.Generic;
using BaseTypes;

namespace CPC.Engines
{
	/// <summary>The channel that plays now, as the UI sees it; read from the TV device.</summary>
	public static partial class CurrentChannelStore
	{
		/// <summary>Raised when fields of the current channel change.</summary>
		public static event Action<Channel> OnUpdateCurrentChannelFields;

		static readonly Dictionary<Stubs.TvDevice.DeviceChannel, Channel> _Channels = new Dictionary<Stubs.TvDevice.DeviceChannel, Channel>();

		public static Channel UI_GetCurrent_Channel()
		{
			return UI_GetCurrent_Channel(BaseEngine.GraphID.Current());
		}

		public static Channel UI_GetCurrent_Channel(BaseEngine.GraphID graphID)
		{
			return GetChannel(Stubs.TvDevice.Current.CurrentChannel);
		}

		public static ChannelID UI_GetCurrent_ChannelID(BaseEngine.GraphID graphID)
		{
			Channel ch = UI_GetCurrent_Channel(graphID);
			return ch == null ? new ChannelID() : ch.m_ID;
		}

		/// <summary>The program's channel for a device channel, the same object each time.</summary>
		public static Channel GetChannel(Stubs.TvDevice.DeviceChannel dc)
		{
			if (dc == null)
				return null;
			lock (_Channels)
			{
				if (!_Channels.TryGetValue(dc, out Channel ch))
				{
					Enum.TryParse(dc.Tuner, true, out ETunerType tuner);
					ch = new Channel { m_ID = new ChannelID(dc.Number), m_Name = dc.Name, m_TunerType = tuner, m_Zoom = dc.Zoom };
					_Channels[dc] = ch;
				}
				return ch;
			}
		}
	}
}
