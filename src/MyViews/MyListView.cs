using System;
using System.Collections.Generic;
using NoPCL;
using PriroRel.MyViews.Helpers;
using ProgSharedRes;
using UIC;
using UIC.AppWindows;
using UIC.Helpers;
using UIC.UIElemetModels;
using Xamarin.Forms;

namespace PriroRel.MyViews
{
	/// <summary>A list of item models, flat or in groups, with one marked item (the marker) and one
	/// selected item; while focused Up and Down move the selection, Left and Right go to UIKeyEvent.</summary>
	public class MyListView : ListView, IListItemModelBaseOwner
	{
		public FormsMyControlHelper _FormsMyControlHelper = new FormsMyControlHelper();
		public IUIKeyEvent UIKeyEvent;
		public event Action<ListItemModelBase> OnItemClick;
		/// <summary>The platform's secondary click or long touch on an item.</summary>
		public event Action<ListItemModelBase> OnRightMouseOrLongClick;

		/// <summary>The items in shown order, across the groups.</summary>
		public List<object> _Items = new List<object>();
		List<object> _Groups;
		int _SelectedIndex = -1;

		public ListItemModelBase MarkedItem { get; private set; }
		public int SelectedIndex => _SelectedIndex;

		public MyListView() : base(ListViewCachingStrategy.RetainElement)
		{
			StyleId = nameof(MyListView);
			_FormsMyControlHelper.Click += () =>
			{
				if (_SelectedIndex >= 0)
					OnItemClick?.Invoke(_Items[_SelectedIndex] as ListItemModelBase);
			};
			ItemTapped += (s, e) =>
			{
				IBaseListKeyImpOwner_SelectItem(_Items.IndexOf(e.Item));
				OnItemClick?.Invoke(e.Item as ListItemModelBase);
			};
		}

		/// <summary>Shows the items without groups and selects selectIndex (none when negative).</summary>
		public void SetItems(List<object> items, int selectIndex, bool bResetMarker, bool bEnsureVisible)
		{
			_Groups = null;
			SetSource(items, items, selectIndex, bResetMarker, bEnsureVisible);
		}

		/// <summary>Shows the groups (lists of items) under their headers; items holds all their items in order.</summary>
		public void SetGroups(List<object> groups, List<object> items, int selectIndex)
		{
			IsGroupingEnabled = true;
			_Groups = groups;
			SetSource(groups, items, selectIndex, false, true);
		}

		void SetSource(List<object> source, List<object> items, int selectIndex, bool bResetMarker, bool bEnsureVisible)
		{
			_Items = items;
			_SelectedIndex = -1;
			if (bResetMarker)
				MarkedItem = null;
			ItemsSource = source;
			if (selectIndex >= 0 && selectIndex < items.Count)
			{
				IBaseListKeyImpOwner_SelectItem(selectIndex);
				if (bEnsureVisible)
					EnsureVisible(selectIndex, true, false);
			}
		}

		/// <summary>Marks the item, or takes the mark off it (bMark false).</summary>
		public void SetMarkerItem(ListItemModelBase item, bool bMark)
		{
			ListItemModelBase old = MarkedItem;
			if (bMark)
				MarkedItem = item;
			else if (MarkedItem == item)
				MarkedItem = null;
			old?.UpdateBackground();
			item?.UpdateBackground();
		}

		public void IBaseListKeyImpOwner_SelectItem(int index)
		{
			ListItemModelBase old = _SelectedIndex >= 0 && _SelectedIndex < _Items.Count ? _Items[_SelectedIndex] as ListItemModelBase : null;
			_SelectedIndex = index;
			SelectedItem = _Items[index];
			old?.UpdateBackground();
			(_Items[index] as ListItemModelBase)?.UpdateBackground();
		}

		public void EnsureVisible(int index, bool bCenter, bool bAnimated)
		{
			object item = _Items[index];
			object group = _Groups?.Find(g => ((List<object>)g).Contains(item));
			ScrollTo(item, group, bCenter ? ScrollToPosition.Center : ScrollToPosition.MakeVisible, bAnimated);
		}

		/// <summary>The selected item's colour, else the marker's, else none.</summary>
		public Color GetColorForItemModel(ListItemModelBase item)
		{
			if (_SelectedIndex >= 0 && _SelectedIndex < _Items.Count && _Items[_SelectedIndex] == item)
				return MyColors.list_selected_back_color;
			if (item == MarkedItem)
				return MyColors.list_marker_back_color;
			return MyColors.Transparent;
		}

		/// <summary>A key while the list has the focus.</summary>
		public bool OnKeyPress(UICKeyEventArgs args)
		{
			if (_FormsMyControlHelper.OnKeyPress(this, args))
				return true;
			switch (args.Key)
			{
				case MyKeycode.DpadUp:
				case MyKeycode.DPAD_DOWN:
					int index = _SelectedIndex + (args.Key == MyKeycode.DpadUp ? -1 : 1);
					if (args.bIsDown && index >= 0 && index < _Items.Count)
					{
						IBaseListKeyImpOwner_SelectItem(index);
						EnsureVisible(index, false, false);
					}
					return true;
				case MyKeycode.DpadLeft:
				case MyKeycode.DpadRight:
					if (UIKeyEvent == null)
						return false;
					if (args.bIsDown && args.Key == MyKeycode.DpadLeft)
						UIKeyEvent.IUIKeyEvent_OnLeft();
					else if (args.bIsDown)
						UIKeyEvent.IUIKeyEvent_OnRight();
					return true;
			}
			return false;
		}

		/// <summary>The row of an item: its view's background follows the item's BackgroundColor.</summary>
		public class ListItemViewCellBase : ViewCell
		{
			/// <summary>isNeedsExtraRight keeps the row clear of a scroll bar drawn over the list's right side.</summary>
			protected void AfterConstructor(View view, bool isNeedsExtraRight)
			{
				view.SetBinding(VisualElement.BackgroundColorProperty, "BackgroundColor");
				if (isNeedsExtraRight)
					view.Margin = new Thickness(0, 0, Dimentions.LeftRightBorder, 0);
			}
		}

		/// <summary>The one row of a list with nothing to show: it tells why.</summary>
		public class EmptyListItemModel : ListItemModelBase
		{
			public string Caption { get; set; }

			public EmptyListItemModel(IListItemModelBaseOwner own) : base(own)
			{
			}

			public override string GetTextForWidth()
			{
				return Caption;
			}
		}
	}

	/// <summary>A list of events grouped by day, each day under a header; Up on the first item asks
	/// for the focus on the toolbar above.</summary>
	public class BaseDaysGroupedListView
	{
		public AppWindow OwnerAppWindow;
		public MyListView _ListView;
		public event SimpleEventHandler OnRequestFocusOnToolBar;

		public BaseDaysGroupedListView(AppWindow w)
		{
			OwnerAppWindow = w;
		}

		public View OnCreate(bool isNeedDayHeaders)
		{
			_ListView = new MyListView { IsGroupingEnabled = isNeedDayHeaders };
			_ListView._FormsMyControlHelper.MyKeyPress += (object sender, UICKeyEventArgs args, ref bool handled) =>
			{
				if (args.Key != MyKeycode.DpadUp || _ListView.SelectedIndex > 0 || OnRequestFocusOnToolBar == null)
					return;
				if (args.bIsDown)
					OnRequestFocusOnToolBar();
				handled = true;
			};
			return _ListView;
		}

		/// <summary>A day: its header caption and its events.</summary>
		public class EpgEventDayModel : List<object>
		{
			public string Caption { get; }

			public EpgEventDayModel(DateTime day)
			{
				Caption = day.ToString("ddd, yyyy MMM d");
			}
		}

		public class EpgEventDayCell : ViewCell
		{
			public EpgEventDayCell()
			{
				CaptionLabel l = new CaptionLabel { HorizontalTextAlignment = TextAlignment.Center, BackgroundColor = MyColors.epg_day_header_back_color };
				l.SetBinding(Label.TextProperty, nameof(EpgEventDayModel.Caption));
				View = l;
			}
		}

		public class EmptyItemCell : MyListView.ListItemViewCellBase
		{
			public EmptyItemCell()
			{
				CaptionLabel l = new CaptionLabel { HorizontalTextAlignment = TextAlignment.Center, Padding = new Thickness(Dimentions.LeftRightBorder) };
				l.SetBinding(Label.TextProperty, nameof(MyListView.EmptyListItemModel.Caption));
				AfterConstructor(l, false);
				View = l;
			}
		}
	}
}
