namespace UIC.LeftMenuPages
{
	/// <summary>The dialog buttons under a side-menu page.</summary>
	public enum EMenuPanelDialogButton
	{
		Ok,
		Back,
		Cancel,
		CyclicButton,
		SecondButton,
	}

	/// <summary>What a side-menu page model is created with and how its page is shown.</summary>
	public partial class LeftMenuPageModelContext
	{
		/// <summary>Passed as the OK caption, it leaves the OK button out.</summary>
		public const string NO_OK_BUTTON = "\u0001NO_OK_BUTTON";

		/// <summary>The page is shown in the options panel on the far side of the video.</summary>
		public bool bRightOptionsMode;

		/// <summary>The page takes its back button as a cancel of its changes.</summary>
		public bool bCancelBackButton;

		public bool IsCancelBackButton()
		{
			return bCancelBackButton;
		}
	}
}
