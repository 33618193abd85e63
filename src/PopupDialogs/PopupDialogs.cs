using System.Collections.Generic;
using PriroRel.MainForm;
using UIC.AppWindows;
using Xamarin.Forms;

namespace PriroRel.PopupDialogs
{
	/// <summary>A dialog shown over the main window.</summary>
	public class PopupBaseDialog : ContentView
	{
	}

	/// <summary>Shows popups over the main window and keeps them laid out on resize and rotation.</summary>
	public static class PopupDialogsManager
	{
		static readonly List<PopupBaseDialog> _Open = new List<PopupBaseDialog>();

		public static void Show(AppWindow wnd, PopupBaseDialog p)
		{
			((PanelsLayoutManagerForms)wnd.PanelsLayout).AddPopupDialog(p);
			_Open.Add(p);
		}

		public static void Close(AppWindow wnd, PopupBaseDialog p)
		{
			((PanelsLayoutManagerForms)wnd.PanelsLayout).RemovePopupDialog(p);
			_Open.Remove(p);
		}

		public static void OnDisplaySizeOrRotate()
		{
			foreach (PopupBaseDialog p in _Open)
				p.ForceLayout();
		}
	}
}
