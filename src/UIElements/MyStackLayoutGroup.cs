using UIC.UIElemetModels;
using Xamarin.Forms;

namespace PriroRel.UIElements
{
	/// <summary>A stack layout as a group of element views.</summary>
	public class MyStackLayoutGroup : IGroup
	{
		StackLayout _Layout;

		public MyStackLayoutGroup(StackLayout layout)
		{
			_Layout = layout;
		}

		public void AddChild(View view)
		{
			_Layout.Children.Add(view);
		}
	}
}
