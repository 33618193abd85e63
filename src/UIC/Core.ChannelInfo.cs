namespace UIC
{
	public partial class DisplayState
	{
		/// <summary>A window under 300 dip of height shows only the least OSD info.</summary>
		public bool bMinimumOsdInfo => ScreenHeightDip < 300f;

		/// <summary>A window under 480 dip of width gives all its screen to the video.</summary>
		public bool bForceAllScreenOnSmallScreen => ScreenWidthDip < 480;
	}

}
