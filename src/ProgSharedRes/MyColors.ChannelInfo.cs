/*
 * Adds the error colour to the program's shared MyColors.
 */
using Xamarin.Forms;

namespace ProgSharedRes
{
	public static partial class MyColors
	{
		public static Color ErrorColor = Color.FromRgb(0xE6, 0x3A, 0x3A);
	}
}
