/*
 * Shows the channel list as a WPF ListView backed by a ChannelListModel. SetNodes2 rebuilds the
 * rows from the model's nodes in model order, picks a row template from the layout mode, and falls
 * back to a single placeholder row when there are no nodes. Keys go to the model, with a
 * long-press flag added on key-up. Left clicks select and scroll to a row, then click it as short
 * or long depending on how long the button was held; right clicks act on press. On focus loss the
 * WPF selection is cleared and remembered, and on focus gain it is restored. The constructor
 * subscribes to screen-size changes, and OnDestroy removes that subscription.
 */
using Res = ResourcesLinux.UWP;
using PriroRel.ResourcesLinux;

using System;
using System.Collections.Generic;
using Xamarin.Forms;
using Native = System.Windows;
using System.Windows.Controls;
using BaseTypes;
using ProgSharedRes;
using PriroRel.Code;
using ChList;
using System.Windows;
using UIC.UIElementModels;
using UIC;
using UIC.Helpers;
using UIC.UIElementModels.LongList;
using PriroRel.WPF.Code;
using System.Windows.Input;
using UIC.Managers;
using PriroRel.WPF.Renderers.Helpers;
using UIC.Actions;
using UIC.UIElementModels.List;

namespace PriroRel.WPF.Renderers.NativeChannelList
{
	class WpfChannelListView : System.Windows.Controls.ListView, IChannelListView, PriroRel.Code.FtvPopupMenus.IChannelListContextMenuOwner
	{
		View _View;

		ChannelListModel _Model;

		/// <summary>
		/// Being static, this holds the mode chosen by the most recent SetNodes2 call of any
		/// instance.
		/// </summary>
		public static ChannelItemBaseModel.EMode _CreatingMode;
        private Key _LastKey;
		List<Object> _ItemsForMarkIndex;
		bool _bLastTimeInEmptyMode;

		ChList.Tree.ETreeLayoutStyle _LastChListStyleForLogos;
		ChannelItemBaseModel.EMode _LastItemTemplateType;

		/// <summary>
		/// Stays true until the first OnDestroy call, so the screen-size handler is removed only
		/// once.
		/// </summary>
		bool _bInited = true;

		LongTouchDurationDetector _LongTouchDetector = new LongTouchDurationDetector();
		LongKeyPressDetector3 _LongPressDetector = new LongKeyPressDetector3();

		/// <summary>
		/// Holds the selection saved while focus is away; -1 means nothing is saved.
		/// </summary>
		int _oldSelectedIndex = -1;

		public WpfChannelListView( ChannelListModel model, View v )
		{
            // These brushes are static on the row type, so the most recently constructed view sets
            // them for every list.
            WpfChannelItemModel.g_ProgressBackColor = new System.Windows.Media.SolidColorBrush(ProgSharedRes.MyColors.ProgressBarBackground.FormsColor2WPF());
            WpfChannelItemModel.g_ProgressValueColor = new System.Windows.Media.SolidColorBrush(ProgSharedRes.MyColors.ProgressBarForeground.FormsColor2WPF());

            _Model = model;

			_View = v;

            this.ItemTemplate = (Native.DataTemplate)Native.Application.Current.Resources["CellTemplate"];

			this.Style = (Native::Style)System.Windows.Application.Current.Resources["ChannelListListViewTemplate"];

			this.PreviewMouseDown += WpfChannelListView_MouseDown;
            this.PreviewMouseUp += WpfChannelListView_PreviewMouseUp;
            this.PreviewKeyDown += WpfChannelListView_PreviewKeyDown;
			this.PreviewKeyUp += WpfChannelListView_PreviewKeyUp;
			this.SelectionMode = Native.Controls.SelectionMode.Single;
			this.Focusable = true;

			// Capping the height at the screen height makes the ListView scroll instead of
			// growing; OnDisplayResize keeps the cap current.
			this.MaxHeight = _Model.OwnerAppWindow.DisplayState.ScreenHeightDip;
			this._Model.OwnerAppWindow.DisplayState.OnScreenSizeChanged += this.OnDisplayResize;
        }

		void OnDisplayResize( object sender, EventArgs e )
		{
			this.MaxHeight = this._Model.OwnerAppWindow.DisplayState.ScreenHeightDip;
		}

		private void WpfChannelListView_PreviewKeyUp( object sender, Native.Input.KeyEventArgs e )
		{
			MyKeycode kc = e.ToCPC();
			// The repeat count is reduced to 0 or 1.
			UICKeyEventArgs msg = new UICKeyEventArgs( kc, e.IsRepeat ? 1 : 0, true );
			
			// The detector compares this with the OnDown call for the same key in the key-down
			// handler.
			msg.bIsLongPress = _LongPressDetector.OnUp( kc ) == LongKeyPressDetector3.EUpResult.eLongpress;

			// Only keys the model consumes are marked handled; any other key continues to the
			// ListView's own navigation.
			if( this._Model.OnKeyPress( msg ) )
			{
				e.Handled = true;
			}
		}

		private void WpfChannelListView_PreviewKeyDown( object sender, Native.Input.KeyEventArgs e )
		{
			MyKeycode kc = e.ToCPC();

			// Timing starts before the model sees the key, so a key the model consumes can still
			// produce a long press on key-up.
			_LongPressDetector.OnDown(kc);

			_LastKey = e.Key;

			if (this._Model.OnKeyPress(new UICKeyEventArgs(kc, e.IsRepeat ? 1 : 0, false)))
			{
				e.Handled = true;
				return;
			}
		}

		private int GetClickItemIndex( object OriginalSource )
		{
			// The click source is expected to be a FrameworkElement whose DataContext is a row
			// item; the container lookup maps it back to its row. The placeholder row gives -1, so
			// it cannot be clicked.
			FrameworkElement elem = (FrameworkElement)OriginalSource;
			System.Windows.Controls.ListViewItem item = (System.Windows.Controls.ListViewItem)this.ItemContainerGenerator.ContainerFromItem(elem.DataContext );
			if( item != null )
			{
				Object obj = item.DataContext;
				if( !( obj is EmptyListModel ) )
				{
					return this.Items.IndexOf( obj );
				}
			}
			return -1;
		}
		private void WpfChannelListView_PreviewMouseUp( object sender, Native.Input.MouseButtonEventArgs e )
		{
			if (e.ChangedButton == Native.Input.MouseButton.Left)
			{
				int i = GetClickItemIndex( e.OriginalSource );
				if ( i >= 0 )
				{
					// Order matters here. EnsureVisible, reached through ScrollToPosition2, stores
					// the row in ListStateAndBackground, and Click then reads that state's
					// SelectedItem.
					MarkFocusedIndexValue( i );
					ScrollToPosition2( i, true, EEnsureVisibleMode.eOnEdge );
					// OnUp reports whether the button was held long enough since the OnDown call
					// in the mouse-down handler.
					this._Model.Click( this._Model.ListStateAndBackground.SelectedItem, this._LongTouchDetector.OnUp() ? EClickSource.eMouseLongClick : EClickSource.eMouseClick );

				}
			}
		}
		private void WpfChannelListView_MouseDown( object sender, Native.Input.MouseButtonEventArgs e )
		{
			// The right button is handled on press rather than on release.
			if (e.ChangedButton == Native::Input.MouseButton.Right)
			{

				int i = GetClickItemIndex( e.OriginalSource );
				if ( i >= 0 )
				{
					this.MarkFocusedIndexValue( i );
					ScrollToPosition2( i, true, EEnsureVisibleMode.eOnEdge );
                    // When a context menu can be shown, a right click only selects the row;
                    // otherwise it goes to the model as a right-click.
                    if (!FtvPopupMenus.IsPossible)
                    {
                        this._Model.Click(this._Model.ListStateAndBackground.SelectedItem, EClickSource.eMouseRightClick);
                    }
                }
				return;
			}
			else if (e.ChangedButton == Native::Input.MouseButton.Left)
			{
				// Starts timing the press; the release is measured in PreviewMouseUp.
				this._LongTouchDetector.OnDown();
			}
		}

		public void AfterFormsRendererInit( RendererNavigationHelper helper )
		{
		}

		public void MyOnFocusChanged( bool hasFocus )
		{

			try
			{
				if( hasFocus )
				{
					// The saved index is restored only if nothing else was selected in the
					// meantime.
					if( this._oldSelectedIndex >= 0 && this.SelectedIndex < 0 )
					{
						this.SelectedIndex = this._oldSelectedIndex;
					}
					this._oldSelectedIndex = -1;
				}
				else
				{
					// Clearing the selection on focus loss removes the highlight, while the saved
					// index keeps the position.
					this._oldSelectedIndex = this.SelectedIndex;
					this.SelectedIndex = -1;
				}
			}
			catch( Exception )
			{
			}
		}

		public void AfterCreate()
		{

		}
		public bool IsNeedAdditionRefreshAfterCreateList()
		{
			return false;
		}

		public int GetSpanCountOrOne()
		{
			return 1;
		}

		/// <summary>
		/// The smooth and evm arguments are not used; any non-negative index goes to EnsureVisible.
		/// </summary>
		public void ScrollToPosition2( int index, bool smooth, EEnsureVisibleMode evm )
		{
			if( index >= 0 )
			{
				EnsureVisible( index );
			}
		}

		public void EnsureVisible( int index )
		{
			if( index >= 0 )
			{
				this.ScrollIntoView( this.Items[index] );
				// Besides scrolling, this reports the row to the model's list state. The
				// placeholder row is not a ChannelItemBaseModel, so `as` gives null for it.
				_Model.ListStateAndBackground.OnSelect( this.Items[index] as ChannelItemBaseModel, true );
			}
			else
			{
				// A negative index clears the selection in the list state.
				_Model.ListStateAndBackground.OnSelect( null, true );
			}
		}

		public int GetPageUpDownCount()
		{
			// Page up and page down always move 10 rows.
			return 10;
		}

		public void RefreshGuideTimer()
		{
		}

		public void RequestFocus()
		{
			((PriroRel.FtvAppWindows.AppWindowForms)UIC.AppWindows.AppWindowsManager.CurrentWindow).FocusManager.DoRequestFocus(_View);
		}

		public void EnableEditMode( bool en )
		{
		}

		public void EnableFocusable( bool v )
		{
		}

		public void MyNotifyItemChanged( int index )
		{
		}

		public bool MyNotifyDataSetChanged2( int newFocused )
		{
			return false;
		}

		public void MyNotifyItemMoved( int fromPosition, int toPosition )
		{
		}

		public void MyNotifyItemRemoved( int index )
		{
		}

		public int GetFocusedIndex()
		{
			return this.SelectedIndex;
		}

		public void MarkFocusedIndexValue( int index )
		{
			// An index that is negative or past the end clears the selection instead of failing.
			if( index >= 0 && this.Items.Count > index )
			{
				this.SelectedIndex = index;
			}
			else
			{
				this.SelectedIndex = -1;
			}

		}

		public void OnDestroy()
		{
			if( _bInited )
			{
				_bInited = false;
				this._Model.OwnerAppWindow.DisplayState.OnScreenSizeChanged -= this.OnDisplayResize;
			}
		}

		public void UpdateChannelLogo( ChannelID id )
		{
			// The model's index is used as the row index, which works because SetNodes2 adds the
			// rows in model order.
			int index = this._Model.Find(id);
			if (index < 0)
			{
				return;
			}
			((WpfChannelItemModel)this.Items[index]).UpdateLogo();
		}

		public void UpdateChannelAttrs( Node node )
		{
			if ( node == null)
			{
				return;
			}
			// Only channel nodes can be looked up by channel ID, so any other node type is
			// ignored.
			if (node.Type != Node.EType.eChannel)
			{
				return;
			}
			int index = this._Model.Find(((Channel0)node.Channel).m_ID);
			if (index < 0)
			{
				return;
			}
			((WpfChannelItemModel)this.Items[index]).UpdateAttrs();
		}

		public void SetNodes2( ChannelListViewSetNodesParams p )
		{
			this._LastChListStyleForLogos = p.LogoStyle;
			// The textual style turns off descriptions before the layout parameters are updated.
			this._Model.ChListLayoutCreatorParams._bNoDescription = p.LogoStyle == ChList.Tree.ETreeLayoutStyle.eTextual;

			// The mark is cleared before the rows are replaced.
			this._Model.ListStateAndBackground.OnMarkedItem( null, false );

			this._Model.ChListLayoutCreatorParams.OnChangeLauout( p.IsLogoPresent, p.IsDescrPresent );

			if( p.Focusable )
			{
				this.Focus();
			}

			_CreatingMode = ChListLayoutCreatorParams2.SelectChannelItemLayoutMode(p, this._Model._СolumnMode);
			// eWithContent is raised to eWithContentAndLogo for the template choice, while
			// _CreatingMode keeps the value as chosen.
			ChannelItemBaseModel.EMode templateMode = _CreatingMode == ChannelItemBaseModel.EMode.eWithContent ? ChannelItemBaseModel.EMode.eWithContentAndLogo : _CreatingMode;

			// All rows share one CreateParams object.
			ChannelItemBaseModel.CreateParams cp = new ChannelItemBaseModel.CreateParams( _Model.ListStateAndBackground, this._Model, this._Model.ChListLayoutCreatorParams );
			List<object> items = new List<object>();
			int count = this._Model.GetItemCount();
			for( int i = 0; i < count; ++i )
			{
				var node = this._Model.GetNode( i );
				items.Add( new WpfChannelItemModel( cp, node ) );
			}
			// For example, a model with 0 items gets one placeholder row and the eEmptyList
			// template.
			bool bEmptyMode = items.Count == 0;

			// BeginInit and EndInit group the change of items and template into one update.
			this.BeginInit();
			if( bEmptyMode )
			{
				templateMode = ChannelItemBaseModel.EMode.eEmptyList;

				items.Add( new EmptyListModel( "No channels" ) );
			}
			this.ItemsSource = items;
			// This list is kept so that SetSpecialItemMark can map an index back to its row
			// object.
			this._ItemsForMarkIndex = items;
			this.SetItemTemplateType( templateMode );
			this.EndInit();
			this._bLastTimeInEmptyMode = bEmptyMode;
		}

		private void SetItemTemplateType(ChannelItemBaseModel.EMode t)
		{
            // The mode is stored statically on the row base type before the template is chosen.
            ChannelItemBaseModel.SetLayoutMode( t );
			switch (t)
			{
				case ChannelItemBaseModel.EMode.eEmptyList:
					{
						this.ItemTemplate = (Native.DataTemplate)Native.Application.Current.Resources["ChannelListItem_EmptyList"];
						break;
					}
				case ChannelItemBaseModel.EMode.Cropped:
				case ChannelItemBaseModel.EMode.ContentWithNoDescr:
					{
						this.ItemTemplate = (Native.DataTemplate)Native.Application.Current.Resources["ChannelListItem_WithoutLogo"];
						break;
					}

				case ChannelItemBaseModel.EMode.eWithContentAndLogo:
					{
						this.ItemTemplate = (Native.DataTemplate)Native.Application.Current.Resources["ChannelListItem_Logo"];
						break;
					}
				case ChannelItemBaseModel.EMode.eOnlyLogo:
					{
						this.ItemTemplate = (Native.DataTemplate)Native.Application.Current.Resources["ChannelListItem_Logo"];

						break;
					}
				// Any other mode keeps the template already in use.
				default:
					break;
			}

			// Cropped and ContentWithNoDescr put SmallLogoAndCaptionDivSpace to the right of the
			// logo; every other mode uses 5.
			var bSmallLogoSpace = t == ChannelItemBaseModel.EMode.ContentWithNoDescr || t == ChannelItemBaseModel.EMode.Cropped;

			WpfChannelItemModel.g_LogoMargin = new Native.Thickness( 0, 0, bSmallLogoSpace ? UIC.Dimentions.SmallLogoAndCaptionDivSpace : 5, 0 );

			this._LastItemTemplateType = t;
		}

		public void SetSpecialItemMark( int index )
		{
			// A negative index clears the mark; any other index refers to the rows from the last
			// SetNodes2 call.
			this._Model.ListStateAndBackground.OnMarkedItem( index < 0 ? null : (ListItemBaseModel)this._ItemsForMarkIndex[index], true );
		}

		public void UpdateListEditMode()
		{
		}

		public ChList.Node IChannelListContextMenuOwner_GetCurrentNode()
		{
			// This uses the WPF selection, which is -1 while focus is away, so no node is returned
			// then.
			int i = this.GetFocusedIndex();
			if (i < 0)
			{
				return null;
			}
			return this._Model.GetNode( i );
		}
	}
}
