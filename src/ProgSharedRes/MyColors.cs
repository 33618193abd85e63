/*
 * Defines the base colours as static, writable fields; the gradient background is built from
 * BackgroundDark and BackgroundLight.
 */
using Xamarin.Forms;

namespace ProgSharedRes
{
	/// <summary>The program's colours.</summary>
	public static partial class MyColors
	{
		public static Color Transparent = Color.Transparent;
		public static Color MainColor = Color.FromRgb(0xEE, 0xEE, 0xEE);
		/// <summary>
		/// The same value as list_selected_back_color.
		/// </summary>
		public static Color SecondColor = Color.FromRgb(0x3A, 0x8E, 0xE6);
		public static Color portret_epg_div_color = Color.FromRgb(0x55, 0x55, 0x55);
		public static Color BackgroundDark = Color.FromRgb(0x10, 0x14, 0x1C);
		public static Color BackgroundLight = Color.FromRgb(0x22, 0x2A, 0x36);
	}
}
