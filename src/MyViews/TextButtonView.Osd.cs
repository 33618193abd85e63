/*
 * Exposes the inner label's font size as the button's own FontSize.
 */
namespace PriroRel.MyViews
{
	public partial class TextButtonView
	{
		public double FontSize
		{
			get { return _Label.FontSize; }
			set { _Label.FontSize = value; }
		}
	}
}
