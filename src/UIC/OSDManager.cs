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

		/// <summary>True when the shown OSD panel took the key.</summary>
		public bool OnKeypress(UICKeyEventArgs args, ref bool processByGui)
		{
			return PanelsOnKeypress(args, ref processByGui);
		}

		public void OnRotate()
		{
			FrameworkConverter.FrameworkConverter.ForceLayout(CurrentView);
		}
	}
}
