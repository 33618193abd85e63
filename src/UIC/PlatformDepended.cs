using Xamarin.Forms;

namespace UIC
{
	/// <summary>What the platform under the program offers.</summary>
	public static partial class PlatformDepended
	{
		public interface IOsPictureInPicture
		{
			bool IsPossible();
		}

		/// <summary>Null on a platform without picture-in-picture, as this host.</summary>
		public static IOsPictureInPicture OsPictureInPicture;

		/// <summary>Phones and tablets show the program full screen.</summary>
		public static class MobileFullscreenMode
		{
			public static bool IsFullscreen()
			{
				return Device.Idiom == TargetIdiom.Phone || Device.Idiom == TargetIdiom.Tablet;
			}

			public static bool IsRequestSafeAreaPadding()
			{
				return IsFullscreen();
			}
		}
	}
}

namespace PriroRel
{
	public static class FtvPlatformDepended
	{
		public static class BatteryLevel
		{
			/// <summary>Only a full-screen phone or tablet shows its battery in the toolbar.</summary>
			public static bool IsNeedBattery()
			{
				return UIC.PlatformDepended.MobileFullscreenMode.IsFullscreen() && Xamarin.Forms.Device.Idiom == Xamarin.Forms.TargetIdiom.Phone;
			}
		}
	}
}
