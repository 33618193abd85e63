namespace UIC
{
	public static partial class Dimentions
	{
		public static int ButtonsDiv = 8;
		public static int VerticalDivForButtons = 12;
		public static int Font_Small = 14;
		public static int Font_Large = 20;
		public static int Font_ExtraLarge = 48;
		public static int TextBoxShortWidth = 90;
	}

	public static partial class Options
	{
		/// <summary>Down on a dialog button moves to the window's back button.</summary>
		public static bool bCyclicMoving;
	}
}
