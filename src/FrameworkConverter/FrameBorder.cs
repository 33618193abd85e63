using Xamarin.Forms;

namespace FrameworkConverter
{
	/// <summary>A frame around one view, with a background and rounded corners.</summary>
	public partial class FrameBorder : Frame
	{
		public FrameBorder()
		{
			Padding = new Thickness(0);
			HasShadow = false;
		}

		public void SetBorderColor(Color c)
		{
			BorderColor = c;
		}

		public void SetCornerRadius(int radius)
		{
			CornerRadius = radius;
		}
	}
}
