using UIC;
using UIC.AppWindows;
using Xamarin.Forms;

namespace PriroRel.MyViews
{
	/// <summary>A one-line text box of a window.</summary>
	public class NativeEntry : Entry
	{
		public AppWindow OwnerAppWindow;

		public NativeEntry(AppWindow wnd)
		{
			OwnerAppWindow = wnd;
			TextColor = ProgSharedRes.MyColors.MainColor;
		}

		/// <summary>Whether the focus can move to it.</summary>
		public bool Focusable
		{
			get { return IsTabStop; }
			set { IsTabStop = value; }
		}
	}

	/// <summary>A grid a list row is built on.</summary>
	public class NativeGrid : Grid
	{
	}

	/// <summary>A square button showing an image (a blank placeholder: no images ship).</summary>
	public class ImageButtonView : ContentView
	{
		public ImageButtonView(bool bFocusable)
		{
			IsTabStop = bFocusable;
			Content = new Image();
		}

		/// <summary>Sizes the button to the toolbar's button size.</summary>
		public void AfterScale2()
		{
			WidthRequest = Dimentions.ToolBarButtonSize;
			HeightRequest = Dimentions.ToolBarButtonSize;
			Padding = new Thickness(Dimentions.ToolBarButtonDiv);
		}
	}
}
