using Xamarin.Forms;

namespace FrameworkConverter
{
	/// <summary>Helpers that hide the differences between UI frameworks.</summary>
	public static partial class FrameworkConverter
	{
		/// <summary>Adds the view to the grid at the column and row.</summary>
		public static void GridAdd(this Grid grid, View v, int column, int row)
		{
			Grid.SetColumn(v, column);
			Grid.SetRow(v, row);
			grid.Children.Add(v);
		}

		public static void ForceLayout(View v)
		{
			if (v is Layout l)
				l.ForceLayout();
		}
	}

	/// <summary>A grid with no spacing, named for the element tree.</summary>
	public class DefaultFrameworkGrid : Grid
	{
		public DefaultFrameworkGrid(string name)
		{
			StyleId = name;
			RowSpacing = 0;
			ColumnSpacing = 0;
		}
	}
}
