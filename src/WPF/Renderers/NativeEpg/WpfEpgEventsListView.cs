/*
 * Shows one channel's guide events as a WPF ListView over the EpgListModel's item list. It also
 * acts as that list's item factory, so every event becomes a WpfEpgEventItemModel. The current
 * item index is kept in _CurrentIndex, separate from WPF's SelectedIndex, which this view's
 * own focus and key code sets only while the list has focus. The key helper reads that index, and
 * when it moves, the backgrounds of the old and new rows are refreshed. Only the OK key is handled
 * here: key-down starts long-press timing, and key-up clicks the current event. Left clicks select
 * and click an event, while right clicks only select it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using Native = System.Windows;
using SWin = System.Windows;
using System.Windows.Controls;
using Xamarin.Forms.Platform.WPF;
using UIC.Epg;
using EPG;
using EPG.Views;
using PriroRel.MyViews.UIEPG;
using PriroRel.Code;
using File = System.IO.File;
using UIC.UIElementModels.List;
using UIC.UIElementModels;
using UIC;
using UIC.Helpers;
using Res = PriroRel.ResourcesLinux;
using ResUwp = ResourcesLinux.UWP;
using PriroRel.ResourcesLinux;
using Xam.Forms.VectorImage;
using EPG.Data;
using UIC.Managers;
using UIC.Actions;
using System.Windows.Media;
using UIC.UIElementModels.LongList;
using PriroRel.WPF.Code;
using PriroRel.WPF.Renderers.Helpers;
using System.Windows.Input;

namespace PriroRel.WPF.Renderers.NativeEpg
{
	class WpfEpgEventsListView : System.Windows.Controls.ListView, IEpgEventListView, UIC.UIElementModels.BaseListKeyImp.IBaseListKeyImpOwner, EpgListItemModelsList.IItemFactory
	{
		internal NativeEpgEventsListView _View;


		EpgListItemModelsList _ItemsList;

		EpgListModel _EpgListModel;
		bool _LastItemIsEmpty;
		LongTouchDurationDetector _LongTouchDetector = new LongTouchDurationDetector();
		LongKeyPressDetector3 _LongPressDetector = new LongKeyPressDetector3();

		/// <summary>
		/// Holds the current item index; unlike SelectedIndex it survives loss of focus, and -1
		/// means there is none.
		/// </summary>
		int _CurrentIndex = -1;

		public WpfEpgEventsListView( NativeEpgEventsListView v )
		{

			this._View = v;

			this._EpgListModel = _View._FormsView._Model;

			this._ItemsList = this._EpgListModel.ItemsList;
			// Registering as the factory makes the item list create its rows through CreateItem.
			this._ItemsList.ItemFactory = this;

            this.ItemTemplate = (Native.DataTemplate)Native.Application.Current.Resources["CellTemplate"];

			this.Style = (Native::Style)System.Windows.Application.Current.Resources["ChannelListListViewTemplate"];

			this.PreviewMouseDown += WpfEpgEventsListView_PreviewMouseDown;
            this.PreviewMouseUp += WpfEpgEventsListView_PreviewMouseUp;
            this.PreviewKeyDown += WpfEpgEventsListView_PreviewKeyDown;
			this.PreviewKeyUp += WpfEpgEventsListView_PreviewKeyUp;
			this.SelectionMode = Native.Controls.SelectionMode.Single;
			this.Focusable = true;

			// This brush is static, so it is shared by every event row and reset each time a view
			// is built.
			WpfEpgEventItemModel._MainColor = new System.Windows.Media.SolidColorBrush( ProgSharedRes.MyColors.MainColor.ToMediaColor() );

			this.MaxHeight = UIC.AppWindows.AppWindowsManager.MainWindow.DisplayState.ScreenHeightDip;

			// The context menu is bound to the channel that is current at construction time.
			PriroRel.Code.FtvPopupMenus.SetGuideContextMenu(this, false, this._EpgListModel.OwnerAppWindow.UIChListState.CurrentNode, this._EpgListModel.OwnerAppWindow);

		}

		private void WpfEpgEventsListView_PreviewKeyUp( object sender, Native.Input.KeyEventArgs e )
		{
			MyKeycode kc = e.ToCPC();

			// The OK key is marked handled even when there is no valid current item, so it never
			// reaches the ListView.
			if( MyKeycodes.IsOKKey( kc ) )
			{
				int currentIndex = IBaseListKeyImpOwner_GetCurrentItemIndex();
				if ( currentIndex >= 0 && currentIndex < _ItemsList.Count )
				{
					var currentItem = _ItemsList[currentIndex];
					// The detector compares this with the OnDown call from the key-down handler.
					if( _LongPressDetector.OnUp( kc ) == LongKeyPressDetector3.EUpResult.eLongpress ) //if LongPress is false, then it had been ShortPress.
					{
						_View.Model.Click( currentItem, UIC.UIElementModels.List.EClickSource.eKeyClickAfterLongPress );
					}
					else
					{
						_View.Model.Click( currentItem, UIC.UIElementModels.List.EClickSource.eKeyClick );
					}
				}
				e.Handled = true;
				return;
			}

			// Other keys pass on to the ListView's own handling.
			e.Handled = false;

		}

		private void WpfEpgEventsListView_PreviewKeyDown( object sender, Native.Input.KeyEventArgs e )
		{
			MyKeycode kc = e.ToCPC();

			if( MyKeycodes.IsOKKey( kc ) )
			{
				// Only OK presses are timed.
				_LongPressDetector.OnDown( kc );
				e.Handled = true;
				return;
			}
			e.Handled = false;
		}

		private int GetClickItemIndex( object OriginalSource )
		{
			Native::FrameworkElement elem = (Native::FrameworkElement)OriginalSource;
			System.Windows.Controls.ListViewItem item = (System.Windows.Controls.ListViewItem)this.ItemContainerGenerator.ContainerFromItem( elem.DataContext );
			if( item != null )
			{
				Object obj = item.DataContext;
				if( !( obj is PriroRel.WPF.Renderers.NativeChannelList.EmptyListModel ) )
				{
					return this.Items.IndexOf( obj );
				}
			}
			return -1;
		}

		private void WpfEpgEventsListView_PreviewMouseUp( object sender, Native::Input.MouseButtonEventArgs e )
		{
			if( e.ChangedButton == Native::Input.MouseButton.Left )
			{
				int i = GetClickItemIndex( e.OriginalSource );
				if (i >= 0)
				{
					// This moves the current index and refreshes the backgrounds; SetCurrentEvent
					// then writes SelectedIndex whether or not the list has focus.
					SetFocusedIndexValue( i, true );
					var item = _ItemsList[i];
					( ( WpfEpgEventsListView )this._View.Renderer ).SetCurrentEvent( i );
					this._View.Model.Click( item, _LongTouchDetector.OnUp() ? EClickSource.eMouseLongClick : EClickSource.eMouseClick );
				}
				// The event is left unhandled so the ListView's default mouse processing still
				// runs.
				e.Handled = false;
			}
		}

		private void WpfEpgEventsListView_PreviewMouseDown( object sender, Native.Input.MouseButtonEventArgs e )
		{

			if( e.ChangedButton == Native.Input.MouseButton.Right )
			{
				int i = GetClickItemIndex( e.OriginalSource );
				if ( i >= 0 )
				{
					// A right press selects the row but never clicks it.
					this.SetFocusedIndexValue( i, true );
					var item =_ItemsList[i];
				}
			}
			else if( e.ChangedButton == Native::Input.MouseButton.Left )
			{
				this._LongTouchDetector.OnDown();
			}
			e.Handled = false;
		}

		public void OnDestroy() { }

		public void AfterFormsRendererInit( RendererNavigationHelper helper )
		{
		}

        public void MyOnFocusChanged(bool hasFocus)
        {
			try
			{
				if( hasFocus )
				{
					// Focus is taken first, then the current item is selected again.
					this.Focus();
					if( this._CurrentIndex >= 0 && this.SelectedIndex < 0 )
					{
						this.SelectedIndex = this._CurrentIndex;
					}
				}
				else
				{
					// On focus loss only the WPF selection is cleared; the current index stays.
					this.SelectedIndex = -1;
				}
			}
			catch( Exception )
			{
			}
		}

		public void AfterCreate() {

		}
		#region IBaseListKeyImpOwner

		public void IBaseListKeyImpOwner_SelectItem( int index, EEnsureVisibleMode evm )
		{
			SetFocusedIndexValue( index, false );

			EnsureVisible( index );

		}

		public bool IBaseListKeyImpOwner_IsEnabled( int index )
		{
			return true;
		}

		public bool IBaseListKeyImpOwner_IsBackButtonEnabled()
		{
			return true;
		}

		public void IBaseListKeyImpOwner_ToBackButton()
		{

		}

		public int IBaseListKeyImpOwner_GetItemCount()
		{
			return _ItemsList.Count;
		}

		public void SetCurrentEvent( int index )
		{
			// Sets both indexes without a range check or a focus test.
			this.SelectedIndex = _CurrentIndex = index;

		}
		public int IBaseListKeyImpOwner_GetCurrentItemIndex()
		{
			// The key helper reads the stored index rather than SelectedIndex, so navigation still
			// works while SelectedIndex is -1.
			return _CurrentIndex;
		}

		public int IBaseListKeyImpOwner_GetPageUpDownCount()
		{
			return 10;
		}
		#endregion

		public void EnsureVisible( int index )
		{
			if( index >= 0 )
			{
				this.ScrollIntoView( this.Items[index] );
			}
		}

		public void RequestFocus()
		{
			( ( PriroRel.FtvAppWindows.AppWindowForms ) UIC.AppWindows.AppWindowsManager.CurrentWindow ).FocusManager.DoRequestFocus( this._View );
		}

		public void SetFocusedIndexValue( int index, bool withUpdate )
		{
			if ( index >= 0 && this.Items.Count > index)
			{
				int PrevFocused = this._CurrentIndex;
				this._CurrentIndex = index;

				// The highlight appears only while the list is focused; the current index is
				// recorded either way.
				this.SelectedIndex = this.IsFocused ? index : -1;
				
				// The new row and any different previous row re-announce Background so their bound
				// brushes are rebuilt.
				this._ItemsList[index].UpdateBackgroundColor();
				if ( PrevFocused >= 0 && PrevFocused != index )
				{
					this._ItemsList[PrevFocused].UpdateBackgroundColor();
				}
			}
			else
			{

				// An index out of range clears both the WPF selection and the current index.
				this.SelectedIndex = -1;

				int PrevFocused = this._CurrentIndex;
				this._CurrentIndex = -1;
				if ( PrevFocused >= 0 )
				{
					( (WpfEpgEventItemModel )this._ItemsList[PrevFocused] ).UpdateBackgroundColor();
				}
			}
		}
		#region EpgListItemModelsList.IItemFactory
		public EpgEventItemModel CreateItem(EpgEventItemModel.EpgEventItemModelParams p, EpgEvent ev)
		{
			return new WpfEpgEventItemModel(p, ev);
		}
		#endregion

		public void RefreshList()
		{
			// The mark and the current index are cleared before the list is rebound.
			this._EpgListModel.ListStateAndBackground.OnMarkedItem( null, false );

			this._CurrentIndex = -1;

			this.BeginInit();
			// Any events mode other than eGood shows the empty-list template.
			this.SetItemTemplateType( this._EpgListModel.EventsMode != EEpgEventsMode.eGood );
				this.ItemsSource = this._ItemsList;

			this.EndInit();
		}

		public bool IsNoEvents()
		{
			return this._EpgListModel.EventsMode != EEpgEventsMode.eGood;
		}
		public bool SetSelectedItem( int index, EEnsureVisibleMode evm )
		{
			{
				if ( index >= 0)
				{
					// The item is marked in the list state, then made current and scrolled into
					// view.
					this._EpgListModel.ListStateAndBackground.OnMarkedItem( this._EpgListModel.ItemsList[index], true );
SetFocusedIndexValue( index, false );
					this.EnsureVisible( index );

					return true;
				}

			}

			// A negative index leaves the selection, the mark and the scroll position unchanged.
			return false;
		}

		void SetItemTemplateType(bool isEmpty)
		{
			this._LastItemIsEmpty = isEmpty;
			if( isEmpty )
			{
				this.ItemTemplate = (Native.DataTemplate)Native.Application.Current.Resources["ChannelListItem_EmptyList"];
			}
			else
			{
				// A static flag on the base type chooses between the template with descriptions
				// and the caption-only template.
				if( EpgEventItemModel.g_bNeedDescription )
				{
					
					this.ItemTemplate = (Native.DataTemplate)Native.Application.Current.Resources["EpgEventItem_WithDescr"];
				}
				else
				{
					this.ItemTemplate = (Native.DataTemplate)Native.Application.Current.Resources["EpgEventItem_OnlyCaption"];
				}
			}

		}
		public void UpdateListEditMode ()
		{

		}
	}
}
