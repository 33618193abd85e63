using Xamarin.Forms;

namespace ProgSharedRes
{
	public static partial class MyColors
	{
		public static Color Black = Color.Black;
		public static Color Red = Color.FromRgb(0xE6, 0x3A, 0x3A);
	}

	/// <summary>The colours of the windows' gradient background.</summary>
	public static class WFBackgroudManager
	{
		/// <summary>The gradient's two colours, dark then light, with the alpha (0..255).</summary>
		public static Color[] CreateGradientBackgroundColor(int alpha)
		{
			return new[] { MyColors.BackgroundDark.MultiplyAlpha(alpha / 255.0), MyColors.BackgroundLight.MultiplyAlpha(alpha / 255.0) };
		}
	}

	/// <summary>The program's images by name; an image not shipped shows blank.</summary>
	public static class UIImagesManager
	{
		public static ImageSource MyImageFromResource(string name)
		{
			return ImageSource.FromFile(name + ".png");
		}
	}
}
