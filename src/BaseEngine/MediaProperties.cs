namespace BaseEngine
{
	public enum ENetworkConnectionStatus
	{
		Connected,
		Error,
	}

	/// <summary>What the decoder reports of the playing stream.</summary>
	public partial class MediaProperties
	{
		public int VideoWidth;
		public int VideoHeight;
	}
}
