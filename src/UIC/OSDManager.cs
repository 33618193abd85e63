using UIC.Helpers;
using Xamarin.Forms;

namespace UIC.OSD
{
	/// <summary>Keeps the OSD panel shown over the video of a window.</summary>
	public partial class OSDManager
	{
		public View CurrentView { get; private set; }

		/// <summary>True while no OSD panel is shown (subtitles are no panel).</summary>
		public bool IsNoneOrSubtitles => CurrentView == null;

		public void OnRotate()
		{
			FrameworkConverter.FrameworkConverter.ForceLayout(CurrentView);
		}
	}
}
