namespace UIC.Actions.Items
{
	public static partial class ShortFunctions
	{
		/// <summary>Tunes the current channel again, as after an error.</summary>
		public static void DoTryChannelAgain()
		{
			BaseTypes.ChannelID id = CPC.Engines.CurrentChannelStore.UI_GetCurrent_ChannelID(BaseEngine.GraphID.Current());
			if (!id.IsEmpty())
				CPC.Engines.CurrentChannelStore.UI_SetChannelByNumber(id.m_Number);
		}
	}
}
