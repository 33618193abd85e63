using ProgSharedRes;
using UIC;
using Xamarin.Forms;

namespace PriroRel.MyViews
{
	/// <summary>The large text of an item.</summary>
	public partial class CaptionLabel : Label
	{
		public CaptionLabel()
		{
			FontSize = Dimentions.Font_Large;
			TextColor = MyColors.MainColor;
		}
	}

	/// <summary>The small text under or beside a caption.</summary>
	public partial class DescriptionLabel : Label
	{
		public DescriptionLabel()
		{
			FontSize = Dimentions.Font_Small;
			TextColor = MyColors.SecondColor;
		}
	}
}
