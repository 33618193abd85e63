/*
 * Adds the guide panel's colours and its mark colours to the shared MyColors, and two vertical
 * spacings for guide items to Dimentions.
 */
using Xamarin.Forms;

namespace ProgSharedRes
{
	public static partial class MyColors
	{
		public static Color EpgPanelBackground = Color.FromRgb(0x1A, 0x20, 0x2A);
		/// <summary>
		/// The same value as ButtonBackColor.
		/// </summary>
		public static Color epg_day_header_back_color = Color.FromRgb(0x33, 0x3D, 0x4D);
		/// <summary>
		/// The same value as ErrorColor and Red.
		/// </summary>
		public static Color epg_list_record_mark_color = Color.FromRgb(0xE6, 0x3A, 0x3A);
		public static Color epg_list_reminder_mark_color = Color.FromRgb(0xE6, 0xB8, 0x3A);
		public static Color epg_archive_mark_color = Color.FromRgb(0x3A, 0xB8, 0x5C);
		public static Color list_marker_back_color = Color.FromRgb(0x2A, 0x4A, 0x70);
		public static Color list_selected_back_color = Color.FromRgb(0x3A, 0x8E, 0xE6);
	}
}

namespace UIC
{
	public static partial class Dimentions
	{
		/// <summary>The space under an item's last text.</summary>
		public static int VerticalDivForElements = 6;
		/// <summary>Pulls a description up under its caption.</summary>
		public static int CaptionAndDescriptionMinusDiv = -2;
	}
}
