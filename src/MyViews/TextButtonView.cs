/*
 * Builds the button from one centred label padded by the left-right border, with the button
 * background colour behind it. A tap gesture hands the click to the shared helper's DoClick, and
 * Text and FontSize read and write the label directly.
 */
using PriroRel.MyViews.Helpers;
using ProgSharedRes;
using Xamarin.Forms;

namespace PriroRel.MyViews
{
	/// <summary>A button showing a text; a tap or Center while focused clicks it.</summary>
	public partial class TextButtonView : ContentView
	{
		public FormsMyControlHelper _FormsMyControlHelper = new FormsMyControlHelper();
		Label _Label = new Label { TextColor = MyColors.MainColor, HorizontalTextAlignment = TextAlignment.Center };

		public TextButtonView()
		{
			BackgroundColor = MyColors.ButtonBackColor;
			Padding = new Thickness(UIC.Dimentions.LeftRightBorder);
			Content = _Label;
			TapGestureRecognizer tap = new TapGestureRecognizer();
			// Taps go through the helper, so whatever handles DoClick there runs for a tap too.
			tap.Tapped += (s, e) => _FormsMyControlHelper.DoClick();
			GestureRecognizers.Add(tap);
		}

		public string Text
		{
			get { return _Label.Text; }
			set { _Label.Text = value; }
		}
	}
}
