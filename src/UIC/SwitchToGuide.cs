using UIC.AppWindows;

namespace UIC.Actions.Items
{
	/// <summary>Opens the guide of the current channel beside the video, or closes it when it is open.</summary>
	public static class SwitchToGuide
	{
		public static void ShowGuide(bool bGrid)
		{
			AppWindow.MainWindow.VideoPanelManager.ToggleMode(EVideoPanelMode.Epg);
		}
	}
}
