using UIC.UIElemetModels;
using Xamarin.Forms;

namespace PriroRel.UIElements
{
	/// <summary>A grid row as a group: each child gets the next column, sized to it.</summary>
	public partial class MyGridGroupHor : IGroup
	{
		Grid _Grid;

		public MyGridGroupHor(Grid grid)
		{
			_Grid = grid;
		}

		public void AddChild(View view)
		{
			_Grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
			FrameworkConverter.FrameworkConverter.GridAdd(_Grid, view, _Grid.ColumnDefinitions.Count - 1, 0);
		}

		/// <summary>Adds the view in a column that takes the width left; returns the column.</summary>
		public int AddStarChild(View view, bool bFocusable)
		{
			view.IsTabStop = bFocusable;
			_Grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
			FrameworkConverter.FrameworkConverter.GridAdd(_Grid, view, _Grid.ColumnDefinitions.Count - 1, 0);
			return _Grid.ColumnDefinitions.Count - 1;
		}
	}

	/// <summary>Creates element views in Xamarin.Forms, into the root group.</summary>
	public partial class UIElementCreatorForms : UIC.UIElemetModels.UIElemetModelsViewCreator
	{
		public UIElementCreatorForms(IGroup root, object owner = null, object style = null)
		{
			RootGroup = root;
		}

		public override UIC.Epg.BaseEpgEventsListView CreateEpgEventsListView(UIC.Epg.EpgListModel model, UIC.AppWindows.AppWindow wnd)
		{
			return new PriroRel.UIEpg.EpgEventsListView(model, wnd);
		}
	}
}
