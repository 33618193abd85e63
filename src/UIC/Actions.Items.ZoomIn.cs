using System;

namespace UIC.Actions.Items
{
	/// <summary>The zoom of the main video surface, in percent, within ZoomMin..ZoomMax.</summary>
	public static class ZoomIn
	{
		public const int ZoomMin = 50;
		public const int ZoomMax = 400;
		public const int ZoomStep = 5;

		public static void SetZoom(int percent)
		{
			if (CPC.Engines.Main.g_IVideoWindow != null)
				CPC.Engines.Main.g_IVideoWindow.IVideoWindow_SetZoom(Math.Max(ZoomMin, Math.Min(ZoomMax, percent)));
		}

		/// <summary>100 while no video surface is shown.</summary>
		public static int GetZoom()
		{
			return CPC.Engines.Main.g_IVideoWindow == null ? 100 : CPC.Engines.Main.g_IVideoWindow.IVideoWindow_GetZoom();
		}
	}
}
