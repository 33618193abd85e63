using System.Collections.Generic;
using UIC.Layouts;
using Xamarin.Forms;

namespace PriroRel.MainForm
{
	/// <summary>
	/// Puts the video panels low in the root grid, right above the background, so the side area,
	/// description and popups draw over them; each sits in the video cell.
	/// </summary>
	internal class VideoPanelsLayoutManagerWithLowChild : VideoPanelsLayoutManagerBase
	{
		PanelsLayoutManagerForms _Owner;
		List<View> _Panels = new List<View>();

		public VideoPanelsLayoutManagerWithLowChild(PanelsLayoutManagerForms owner)
		{
			_Owner = owner;
		}

		public override void ResizeVideoPanels()
		{
			var lm = _Owner._LeftMenuAndOsdLayoutManager;
			foreach (View v in _Panels)
			{
				Grid.SetColumn(v, lm.VideoColumn);
				Grid.SetRow(v, lm.VideoRow);
				PlacePanel(v, _Indexes[v]);
			}
		}

		Dictionary<View, int> _Indexes = new Dictionary<View, int>();

		public override void SetupVideoPanel(View v, int index, object panel)
		{
			// Right above the background (child 0) and the panels added before.
			var lm = _Owner._LeftMenuAndOsdLayoutManager;
			Grid.SetColumn(v, lm.VideoColumn);
			Grid.SetRow(v, lm.VideoRow);
			_Owner.RootLayout.Children.Insert(System.Math.Min(1 + _Panels.Count, _Owner.RootLayout.Children.Count), v);
			_Panels.Add(v);
			SetVideoPanelIndex(v, index, panel);
		}

		public override void SetVideoPanelIndex(View v, int index, object panel)
		{
			_Indexes[v] = index;
			PlacePanel(v, index);
		}

		public override void RemoveVideoPanel(View v)
		{
			_Owner.RootLayout.Children.Remove(v);
			_Panels.Remove(v);
			_Indexes.Remove(v);
		}

		/// <summary>The main video (index 0) fills the video cell; picture-in-picture windows are a
		/// quarter of the window wide, 16:9, stacked down the cell's top right corner.</summary>
		void PlacePanel(View v, int index)
		{
			if (index == 0)
			{
				v.HorizontalOptions = v.VerticalOptions = LayoutOptions.Fill;
				v.WidthRequest = v.HeightRequest = -1;
				v.Margin = 0;
				return;
			}
			double pipWidth = _Owner.OwnerAppWindow.DisplayState.ScreenWidthDip / 4;
			v.HorizontalOptions = LayoutOptions.End;
			v.VerticalOptions = LayoutOptions.Start;
			v.WidthRequest = pipWidth;
			v.HeightRequest = pipWidth * 9 / 16;
			v.Margin = new Thickness(0, (index - 1) * pipWidth * 9 / 16, 0, 0);
		}

		public override void SetMainVideoPanelColor(Color c)
		{
			if (_Panels.Count > 0)
				_Panels[0].BackgroundColor = c;
		}
	}
}
