namespace BaseTypes
{
	public static partial class ChannelsInfoExt
	{
		/// <summary>The transponder the channel is tuned on, as the tuner names it; empty when unknown.</summary>
		public static string GetTransponderCaption(Channel channel)
		{
			return Stubs.TvDevice.Current.Transponders.TryGetValue(channel.m_ID.m_Number, out string s) ? s : string.Empty;
		}
	}
}
