using System.ComponentModel;
using Xamarin.Forms;

namespace UIC.UIElemetModels
{
	/// <summary>Gets the keys of a list that it hands on: Left and Right leave the list, focus returns to it.</summary>
	public interface IUIKeyEvent
	{
		void IUIKeyEvent_OnRight();
		void IUIKeyEvent_OnLeft();
		void IUIKeyEvent_OnFocus();
	}

	/// <summary>The list an item is shown in: it knows which item is marked and which selected.</summary>
	public interface IListItemModelBaseOwner
	{
		Color GetColorForItemModel(ListItemModelBase item);
	}

	/// <summary>An item of a list; its row redraws on its property changes.</summary>
	public abstract class ListItemModelBase : INotifyPropertyChanged
	{
		protected IListItemModelBaseOwner _OwnerListView;

		public event PropertyChangedEventHandler PropertyChanged;

		protected ListItemModelBase(IListItemModelBaseOwner own)
		{
			_OwnerListView = own;
		}

		public abstract string GetTextForWidth();

		protected void OnPropertyChanged(string name)
		{
			PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
		}

		/// <summary>Called before the row's background is drawn again.</summary>
		protected virtual void BackgroundColor2Build()
		{
		}

		/// <summary>The marker or the selection came to the item or left it.</summary>
		public void UpdateBackground()
		{
			BackgroundColor2Build();
			OnPropertyChanged("BackgroundColor");
		}
	}
}

namespace NoPCL
{
	public delegate void SimpleEventHandler();
}
