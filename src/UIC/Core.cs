using System;
using System.Collections.Generic;
using Xamarin.Forms;

namespace UIC
{
	/// <summary>A rectangle in device-independent units.</summary>
	public struct UICRect
	{
		public double X, Y, Width, Height;

		public UICRect(double x, double y, double w, double h)
		{
			X = x; Y = y; Width = w; Height = h;
		}
	}

	/// <summary>Sizes used by the views, in device-independent units.</summary>
	public static partial class Dimentions
	{
		public static int LeftRightBorder = 8;
		/// <summary>The space left of a label.</summary>
		public static int LabelLeft = 4;
	}

	/// <summary>User options that change the layout.</summary>
	public static partial class Options
	{
		public static bool RightMenuMode;
	}

	/// <summary>Screen size and orientation of one window.</summary>
	public partial class DisplayState
	{
		/// <summary>Pixels per device-independent unit.</summary>
		public static float Density = 1f;

		public double ScreenWidthDip { get; private set; }
		public float ScreenHeightDip { get; private set; }
		public bool IsPortrait { get; private set; }

		/// <summary>The extended-width side panel needs room beside the video.</summary>
		public bool bIsPossibleForExtWidthPanel => ScreenWidthDip >= 1000;

		public event Action OnChangeOrientation;
		public event EventHandler OnScreenSizeChanged;

		public static int DipToPixels(double dip)
		{
			return (int)(dip * Density);
		}

		public static float PixelsToDip(int px)
		{
			return px / Density;
		}

		public void UpdateScreenSize(double width, double height)
		{
			bool portrait = height > width;
			bool changed = width != ScreenWidthDip || height != ScreenHeightDip;
			ScreenWidthDip = width;
			ScreenHeightDip = (float)height;
			if (portrait != IsPortrait)
			{
				IsPortrait = portrait;
				OnChangeOrientation?.Invoke();
			}
			if (changed)
				OnScreenSizeChanged?.Invoke(this, EventArgs.Empty);
		}
	}
}

namespace CPC.PlatformDepended
{
	public static class Sync
	{
		/// <summary>Runs the action later on the UI thread, after the calls queued before it.</summary>
		public static void UIRunAsync(Action a)
		{
			Device.BeginInvokeOnMainThread(a);
		}
	}
}

// Namespaces that the files name and whose members live in parts not in this build.
namespace CPC.Dvb { }
namespace CPC.Code.FormatData { }
namespace CPC.Runtime.Accessories.AppServices.Logging { }
namespace CPC.ChList { }
namespace CPC.PlatformDepended.Fonts { }
namespace ProgLang { }
namespace UIC.App { }
namespace UIC.EpgPanels { }
namespace UIC.EpgSearch { }
namespace UIC.Translations { }
namespace UIC.UIElemetModels.MyBundles { }
