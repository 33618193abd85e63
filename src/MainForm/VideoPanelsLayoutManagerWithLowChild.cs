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
			}
		}

		public override void SetMainVideoPanelColor(Color c)
		{
			if (_Panels.Count > 0)
				_Panels[0].BackgroundColor = c;
		}
	}
}
