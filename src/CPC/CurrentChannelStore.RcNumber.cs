namespace CPC.Engines
{
	public static partial class CurrentChannelStore
	{
		/// <summary>Plays the channel with the number; false when no channel has it.</summary>
		public static bool UI_SetChannelByNumber(int number)
		{
			if (!Stubs.TvDevice.Current.Channels.Exists(c => c.Number == number))
				return false;
			Stubs.TvDevice.Current.StartPlayback(number);
			Main.ReportVideo(BaseEngine.GraphID.Current());
			OnUpdateCurrentChannelFields?.Invoke(UI_GetCurrent_Channel());
			GraphStatus.RaisePlaybackStatusChanged();
			return true;
		}
	}
}
