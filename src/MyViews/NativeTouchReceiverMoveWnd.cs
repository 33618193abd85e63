using UIC.AppWindows;
using Xamarin.Forms;

namespace PriroRel.MyViews
{
	/// <summary>An empty area of a toolbar; on windowed platforms the platform drags the window by it.</summary>
	public partial class NativeTouchReceiverMoveWnd : BoxView
	{
		public AppWindow OwnerAppWindow;

		public NativeTouchReceiverMoveWnd(AppWindow wnd)
		{
			OwnerAppWindow = wnd;
			Color = Color.Transparent;
		}
	}
}
