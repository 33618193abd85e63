using PriroRel.MainForm.LeftMenu;
using PriroRel.UIElements;
using UIC.LeftMenuPages;
using Xamarin.Forms;

namespace PriroRel.MainForm
{
	public partial class RightOptionsPanelForms
	{
		UICLeftMenuFormsWrapper _Page;

		/// <summary>The options page asks for its OK button; it takes no click itself, so each
		/// runs the standard back, which closes the panel.</summary>
		View CreateDialogButtons(StackLayout views)
		{
			_Page = new UICLeftMenuFormsWrapper(new LeftMenuPageModelContext { bRightOptionsMode = true }, null);
			_Page.AddDialogButtons(OwnerAppWindow, new MyStackLayoutGroup(views), CPC.Loc.g.GetString("Button_OK"));
			return views;
		}

		public override void OnBeforeDestroyView()
		{
			_Page.OnDestroy();
		}
	}
}
