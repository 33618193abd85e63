/*
 * Toolbar, volume-bar and font sizes for the on-screen display, kept as changeable statics.
 */
namespace UIC
{
	public static partial class Dimentions
	{
		public static int ToolBarButtonSize = 48;
		public static int ToolBarButtonDiv = 4;
		/// <summary>
		/// WindowButtonsHelper uses this as the gap before the window buttons, or none when there
		/// is no close button.
		/// </summary>
		public static int VerticalGroupsDiv = 10;
		public static int ToolBarVolumeMaxWidth = 300;
		public static int ToolBarVolumeHeight = 40;
		public static int Font_Medium = 16;
	}
}

namespace UIC.Managers
{
	public static class InputTypeManager
	{
		/// <summary>The host delivers touches (example's tap).</summary>
		public static bool bTouchPressent = true;
	}
}
