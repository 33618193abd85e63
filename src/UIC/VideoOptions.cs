using System;
using System.Collections.Generic;
using PriroRel.PopupDialogs;
using UIC.AppWindows;
using Xamarin.Forms;

namespace UIC.OptionsElements
{
	/// <summary>The user's video options.</summary>
	public static class VideoOptionsManager
	{
		/// <summary>The picture is drawn through OpenGL rather than the platform's video view.</summary>
		public static bool bUseOpenGl;

		/// <summary>Width/height of the screen's pixels; 1 for square pixels.</summary>
		public static float PixelRatioScale = 1f;

		/// <summary>How much of the picture's edge is cut off, in percent of its size.</summary>
		public static int OverscanPercent;

		public static float GetPixelRatioScale(AppWindow wnd)
		{
			return PixelRatioScale;
		}

		/// <summary>The scale that pushes the overscanned edge out of the window.</summary>
		public static float GetOverscanValue(int videoWidth)
		{
			return 1f + OverscanPercent / 100f;
		}
	}
}

namespace UIC
{
	public static partial class PlatformDepended
	{
		public static class PlatformDialogs
		{
			/// <summary>A list of choices over the main window; the chosen index is handed on.</summary>
			public static void ShowCustomListDlg(List<string> items, int selected, string title, Action<int> onSelected, bool cancelable)
			{
				PopupBaseDialog dlg = new PopupBaseDialog { HorizontalOptions = LayoutOptions.Center, VerticalOptions = LayoutOptions.Center };
				StackLayout list = new StackLayout { BackgroundColor = ProgSharedRes.MyColors.BackgroundLight };
				if (!string.IsNullOrEmpty(title))
					list.Children.Add(new Label { Text = title, TextColor = ProgSharedRes.MyColors.MainColor });
				for (int i = 0; i < items.Count; i++)
				{
					int index = i;
					list.Children.Add(new Button { Text = items[i], Command = new Command(() =>
					{
						PopupDialogsManager.Close(AppWindow.MainWindow, dlg);
						onSelected(index);
					}) });
				}
				dlg.Content = list;
				PopupDialogsManager.Show(AppWindow.MainWindow, dlg);
			}
		}
	}
}
