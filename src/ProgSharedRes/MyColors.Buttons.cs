/*
 * Adds the background colour of text buttons to MyColors.
 */
using Xamarin.Forms;

namespace ProgSharedRes
{
	public static partial class MyColors
	{
		public static Color ButtonBackColor = Color.FromRgb(0x33, 0x3D, 0x4D);
	}
}
