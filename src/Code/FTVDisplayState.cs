using Xamarin.Forms;

namespace PriroRel.Code
{
	public static partial class FTVDisplayState
	{
		/// <summary>Insets the platform reserves (notch, system bars); none on this host.</summary>
		public static Thickness SafeAreaPadding = new Thickness(0);
	}
}
