namespace CPC.Customization
{
	/// <summary>What the build runs on and which engine features it has.</summary>
	public static class GlobalCPC
	{
		public enum EPlatform
		{
			Other,
			Android,
			Win,
			Browser,
		}

		public enum EScreenShotMode
		{
			None,
		}

		public static EPlatform CpcPlatform = EPlatform.Other;
		public static bool IsWin32WindowsCpcPlatform => CpcPlatform == EPlatform.Win;
		public static bool IsAnyWindowsCpcPlatform => CpcPlatform == EPlatform.Win;

		/// <summary>Several channels play at once, each in its own framed video window.</summary>
		public static bool bSupportMultiChannel2;

		public static EScreenShotMode ScreenShortMode = EScreenShotMode.None;
	}

	public static partial class GlobalUI
	{
		/// <summary>The video shows through the UI background instead of a black one.</summary>
		public static bool bTransparentUiBackground;

		/// <summary>The platform opens context menus (a secondary click) itself.</summary>
		public static bool bPossibleContextMenu;
	}
}

namespace UIC
{
	/// <summary>The sample pictures of the screenshot mode.</summary>
	public static class ScreenShotSamples
	{
		public const string BackSSImageName = "ss_back.png";
	}
}
