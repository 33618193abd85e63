using PriroRel.MainForm;
using PriroRel.MyViews;
using UIC.Helpers;
using Xamarin.Forms;

namespace PriroRel.FtvAppWindows
{
	public partial class AppWindowForms
	{
		RcNumberTextBoxHelper _RcNumberTextBox;

		/// <summary>The channel number entry of the window.</summary>
		public RcNumberTextBoxHelper RcNumberTextBox => _RcNumberTextBox ?? (_RcNumberTextBox = new RcNumberTextBoxHelper(this));

		/// <summary>A key goes to the OSD panel, then to the focused button or list, then to the channel
		/// number entry, then to the side video panel (Back, Menu), then to the channel info.</summary>
		public override bool OnKeyPress(UICKeyEventArgs args)
		{
			return base.OnKeyPress(args) || OnKeyPressForFocused(args) || RcNumberTextBox.OnKeyPress(args) || OnKeyPressVideoPanel(args) || OnKeyPressChannelInfo(args);
		}

		/// <summary>Back (or Escape) and Menu on release go to the side video panel; Back it leaves
		/// closes it.</summary>
		bool OnKeyPressVideoPanel(UICKeyEventArgs args)
		{
			UIC.BaseVideoPanel panel = VideoPanelManager.VideoPanel;
			if (panel == null || (args.Key != MyKeycode.Back && args.Key != MyKeycode.Escape && args.Key != MyKeycode.Menu))
				return false;
			if (args.bIsDown)
				return true;
			if (args.Key == MyKeycode.Menu)
				return panel.OnMenuButton(false);
			if (!panel.OnBackPressed(UIC.AppWindows.EBackType.Standard, true))
				IUIMainApi_Back(UIC.AppWindows.EBackType.Standard, UIC.LeftMenuPages.EMenuPanelDialogButton.Back);
			return true;
		}

		/// <summary>The focused list or button takes the key; from a button, Left and Right move
		/// the focus to the visible button beside it.</summary>
		bool OnKeyPressForFocused(UICKeyEventArgs args)
		{
			if (FocusManager.Focused is MyListView list)
				return list.OnKeyPress(args);
			TextButtonView button = FocusManager.Focused as TextButtonView;
			if (button == null || !(button.Parent is Layout<View> row))
				return false;
			if (button._FormsMyControlHelper.OnKeyPress(button, args))
				return true;
			if (args.Key != MyKeycode.DpadLeft && args.Key != MyKeycode.DpadRight)
				return false;
			if (args.bIsDown)
			{
				int step = args.Key == MyKeycode.DpadLeft ? -1 : 1;
				for (int i = row.Children.IndexOf(button) + step; i >= 0 && i < row.Children.Count; i += step)
				{
					if (row.Children[i] is TextButtonView next && next.IsVisible)
					{
						FocusManager.DoRequestFocus(next);
						break;
					}
				}
			}
			return true;
		}
	}
}
