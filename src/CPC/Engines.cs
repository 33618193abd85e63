namespace CPC.Engines.ProgEngine
{
	/// <summary>The engine's platform API: what the UI tells the player device.</summary>
	public partial class EnginePlatformApiCPCImp
	{
		public class OsWrapperApi
		{
			public void EnAPI_SetDisplaySize(int widthPx, int heightPx)
			{
				Stubs.TvDevice.Current.SetDisplaySize(widthPx, heightPx);
			}
		}

		public static EnginePlatformApiCPCImp g_DefaultEnginePlatformApi = new EnginePlatformApiCPCImp();

		public OsWrapperApi OsWrapper = new OsWrapperApi();
	}
}
