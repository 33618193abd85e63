using System;
using UIC.Helpers;

namespace PriroRel.MyViews.Helpers
{
	/// <summary>The click and the keys of one focusable control.</summary>
	public class FormsMyControlHelper
	{
		public event Action Click;

		/// <summary>Gets the keys while the control has the focus, before the control itself.</summary>
		public MyKeyPressEventHandler MyKeyPress;

		public void DoClick()
		{
			Click?.Invoke();
		}

		/// <summary>A key while focused: the handlers first, then Center clicks on release.</summary>
		public bool OnKeyPress(object sender, UICKeyEventArgs args)
		{
			bool handled = false;
			MyKeyPress?.Invoke(sender, args, ref handled);
			if (handled || args.Key != MyKeycode.DpadCenter)
				return handled;
			if (!args.bIsDown)
				DoClick();
			return true;
		}
	}
}
