namespace CPC.Engines
{
	/// <summary>The engine's entry points that the UI reaches.</summary>
	public static partial class Main
	{
		/// <summary>The main window's video surface; null until one is shown.</summary>
		public static IVideoWindow g_IVideoWindow;
	}

	/// <summary>What the engine asks of a video surface.</summary>
	public partial interface IVideoWindow
	{
		void IVideoWindow_SetZoom(int percent);
		int IVideoWindow_GetZoom();
	}
}
