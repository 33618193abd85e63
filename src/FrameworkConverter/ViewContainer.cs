using Xamarin.Forms;

namespace FrameworkConverter
{
	/// <summary>A place in a grid cell where a view is shown over the others and taken away.</summary>
	public class ViewContainer
	{
		Grid _Host;
		int _Column, _Row;

		public ViewContainer(Grid host, int column, int row)
		{
			_Host = host;
			_Column = column;
			_Row = row;
		}

		public void Show(View v)
		{
			FrameworkConverter.GridAdd(_Host, v, _Column, _Row);
		}

		public void Remove(View v)
		{
			_Host.Children.Remove(v);
		}
	}
}
