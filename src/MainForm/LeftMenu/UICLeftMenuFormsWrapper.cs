using System;
using UIC.AppWindows;
using UIC.LeftMenuPages;
using UIC.UIElemetModels;

namespace PriroRel.MainForm.LeftMenu
{
	/// <summary>
	/// Joins a side-menu page to its views: the page's model context, and the dialog buttons the
	/// page asks for, whose clicks are handed to the page.
	/// </summary>
	internal partial class UICLeftMenuFormsWrapper
	{
		public LeftMenuPageModelContext Model;
		public LeftMenuButtonsPanel ButtonsPanel;

		/// <summary>The page's handler of a dialog button; true when the page took the click.</summary>
		Func<EMenuPanelDialogButton, bool, bool> _PageDialogButton;

		public UICLeftMenuFormsWrapper(LeftMenuPageModelContext model, Func<EMenuPanelDialogButton, bool, bool> pageDialogButton)
		{
			Model = model;
			_PageDialogButton = pageDialogButton;
		}

		public bool OnDialogButton(EMenuPanelDialogButton button, bool fromKey)
		{
			return _PageDialogButton != null && _PageDialogButton(button, fromKey);
		}

		/// <summary>Adds the row of dialog buttons under the page's views.</summary>
		public void AddDialogButtons(AppWindow wnd, IGroup parentView, string caption = null, string customCaption = null, string custom2OrNull = null)
		{
			ButtonsPanel = new LeftMenuButtonsPanel(this, wnd);
			ButtonsPanel.AddButtonsPanelToView(parentView, Model, caption, customCaption, custom2OrNull);
		}

		public void OnDestroy()
		{
			if (ButtonsPanel != null)
				ButtonsPanel.OnDestroy();
		}
	}
}
