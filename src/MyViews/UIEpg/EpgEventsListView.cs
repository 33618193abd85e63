/*
 * Wraps a day-grouped list view to show programme-guide events from an EpgListModel, and sends its
 * key presses, clicks and selections back to that model. The constructor calls OnCreate. OnCreate
 * first sets the static description flags on EpgEventItemModel, because each EpgEventItemCell
 * reads them when its template builds it. RefreshList copies the model's items into the list
 * inside a batch. For any events mode other than Normal it turns grouping off, and _bNoEventsMode
 * remembers which mode the list was last filled in. The nested cell shows a right-edge colour
 * mark, a caption and an optional description.
 */
using CPC.Customization;
using NoPCL;
using System;
using System.Collections.Generic;
using UIC;
using UIC.AppWindows;
using UIC.DisplayState;
using UIC.Epg;
using UIC.Epg.Grid;
using UIC.Helpers;
using UIC.OptionsElements;
using UIC.PlatformDepended.API;
using UIC.UIElementModels;
using UIC.UIElementModels.List;
using UIC.UIElementModels.TextOnBackgroundWithMark;
using Xamarin.Forms;

namespace PriroRel.MyViews.UIEpg
{
    class EpgEventsListView : IEpgListView
    {
        EpgListModel _Model;
        readonly BaseDaysGroupedListView _BaseDaysGroupedListView;

        /// <summary>
        /// Exposes the list view owned by the grouped-days wrapper, so there is only one list
        /// instance.
        /// </summary>
        public MyListView _ListView { get { return _BaseDaysGroupedListView._ListView; } }

        public EpgEventsListView(EpgListModel model, AppWindow w, bool forceShowDescription)
        {
            _Model = model;
            _BaseDaysGroupedListView = new BaseDaysGroupedListView(w);
            // The description is shown if either the global guide setting or the caller asks for
            // it.
            OnCreate(true, EpgGridSettings.ShowDescription || forceShowDescription);
        }

        /// <summary>
        /// Starts true, so the first Normal refresh installs the normal template.
        /// </summary>
        bool _bNoEventsMode = true;// нет событий сейчас, значит последнее состояние _ListView.ItemTemplate?

        public View OnCreate(bool isNeedDayHeaders, bool isNeedDescription)
        {
            // These statics must be set before any cell is built, since the cell constructor reads
            // them only once.
            EpgEventItemModel.g_bNeedDescription = isNeedDescription;
            // Small size mode allows 2 description lines, and every other mode allows 4.
            EpgEventItemModel.g_MaxDescriptionLines = _BaseDaysGroupedListView.OwnerAppWindow.DisplayState.SizeMode == ESizeMode.Small ? 2 : 4;

            var view = _BaseDaysGroupedListView.OnCreate(isNeedDayHeaders, _Model.ListStateAndBackground);

            // Rows vary in height only when descriptions can appear, because DescrVisible hides
            // them per item.
            _BaseDaysGroupedListView._ListView.HasUnevenRows = EpgEventItemModel.g_bNeedDescription;

            // Fake events that stand in for day headers are reported as disabled, so they cannot
            // be selected.
            _BaseDaysGroupedListView._ListView.ItemEnabledChecked += (i) => !_Model.ItemsList[i].Event.IsFakeEventForDayHeader;

            // Clearing earlier handlers first means each key press reaches only this model's
            // handler.
            _BaseDaysGroupedListView._ListView._FormsMyControlHelper.MyKeyPress = null;
            _BaseDaysGroupedListView._ListView._FormsMyControlHelper.MyKeyPress += MyKeyPressEventProc;

            SetGroupTemplate();

            // A selected item that is not an EpgEventItemModel reaches OnSelect as null.
            _BaseDaysGroupedListView._ListView.ItemSelected += (sender, args) =>
            {
                var item = args.SelectedItem as EpgEventItemModel;
                _Model.ListStateAndBackground.OnSelect(item, true);
            };

            _BaseDaysGroupedListView._ListView.OnItemClick2 += OnClick;

            return view;
        }

        void MyKeyPressEventProc(object sender, UICKeyEventArgs args, ref bool handled)
        {
            handled = _Model.OnKeyPress(args);
        }

        protected virtual void OnClick(ListItemBaseModel item, EClickSource eClickSource) // Отдельная функция для того, что бы переопределить, для тв передач
        {
            _Model.Click(item, eClickSource);
        }

        public object GetViewObject()
        {
            return _ListView;
        }

        public void DoRequestFocus()
        {
            (_BaseDaysGroupedListView.OwnerAppWindow as FtvAppWindows.AppWindowForms).FocusManager.DoRequestFocus(_ListView);
        }

        public BaseListKeyImp.IBaseListKeyImpOwner GetBaseListKeyImpOwnerOrNull()
        {
            return _ListView;
        }

        /// <summary>
        /// A negative index, such as -1 for no item, selects nothing and returns false.
        /// </summary>
        public bool SetSelectedItem(int index, EEnsureVisibleMode evm)
        {
            if (index >= 0)
            {
                _ListView.IBaseListKeyImpOwner_SelectItem(index, evm);
                return true;
            }
            return false;
        }

        protected virtual void SetGroupTemplate()
        {
            _BaseDaysGroupedListView._ListView.GroupHeaderTemplate = new DataTemplate(typeof(BaseDaysGroupedListView.EpgEventDayCell));
        }

        private void SetNormalItemTemplate()
        {
            EpgEventItemCell.OwnerAppWindow = _Model.OwnerAppWindow;
            _ListView.ItemTemplate = new DataTemplate(typeof(EpgEventItemCell));
        }

        private void SetEmptyTemplate()
        {
            SetNormalItemTemplate();
        }

        public void InitToolbar(IUIKeyEvent keyEvents, SimpleEventHandler focusOnToolbar)
        {
            _ListView.UIKeyEvent = keyEvents;
            _BaseDaysGroupedListView.OnRequestFocusOnToolBar += focusOnToolbar;
        }

        /// <summary>
        /// Does nothing if the list view has not been created yet.
        /// </summary>
        public void RefreshList(bool isSearch)
        {
            if (_ListView == null)
                return;

            // The template swap and the item reload happen in one batch, so the list updates once
            // at the commit.
            _ListView.BatchBegin();
            int markedIndex = -1;
            var items = new List<object>();
            items.AddRange(_Model.ItemsList);
            // Any mode other than Normal is drawn as a flat, ungrouped list.
            if (_Model.EventsMode != EpgListModel.EEventsMode.Normal)
            {
                _ListView.IsGroupingEnabled = false;
                // The template is rebuilt only when coming from normal mode or when none is set,
                // which avoids rebuilding cells on every refresh.
                if (!_bNoEventsMode || _ListView.ItemTemplate == null)
                    SetEmptyTemplate();
                _ListView.SetItems(items, -1, true, true);
                _bNoEventsMode = true;
            }
            else
            {
                // Likewise, the normal template is set only when leaving the other mode or when
                // none exists yet.
                if (_bNoEventsMode || _ListView.ItemTemplate == null)
                    SetNormalItemTemplate();
                _ListView.SetItems(items, markedIndex, false, true);
                _bNoEventsMode = false;
            }
            _ListView.BatchCommit();
        }

        public bool IsSupportEmptyNode()
        {
            return false;
        }

        public void OnBeforeDestroyView()
        {
        }

        /// <summary>
        /// Assigning a new DataTemplate makes the list build fresh cells, which read the static
        /// description flags again.
        /// </summary>
        public void UpdateShowDescription2(bool isNeedDescription)
        {
            EpgEventItemModel.g_bNeedDescription = isNeedDescription;
            _BaseDaysGroupedListView._ListView.HasUnevenRows = isNeedDescription;
            EpgEventItemCell.OwnerAppWindow = _Model.OwnerAppWindow;
            _ListView.ItemTemplate = new DataTemplate(typeof(EpgEventItemCell));
        }

        /// <summary>
        /// A list row built in code: a grid with an 8-unit colour mark on the right, overlaid on
        /// the caption.
        /// </summary>
        public class EpgEventItemCell : MyListView.ListItemViewCellBase
        {
            FocusableGrid _MainLayout;
            /// <summary>
            /// Static because the DataTemplate builds cells through the parameterless constructor,
            /// so the owning window has to be set before the template is assigned.
            /// </summary>
            public static AppWindow OwnerAppWindow;

            public EpgEventItemCell()
            {
                _MainLayout = new FocusableGrid();
                _MainLayout.RowDefinitions.Add(new RowDefinition() { Height = GridLength.Auto });
                _MainLayout.ColumnDefinitions.Add(new ColumnDefinition() { Width = GridLength.Star });

                var mark = new DefaultFrameworkGrid("mark");
                mark.SetBinding(VisualElement.BackgroundColorProperty, new Binding("RightMarkColor"));
                mark.WidthRequest = 8;
                mark.HorizontalOptions = LayoutOptions.End;
                FrameworkConverter.GridAdd(_MainLayout, mark, 0, 0);

                var labelCaption = new CaptionLabel();
                // Without a description, the caption is kept to a single line.
                if (!EpgEventItemModel.g_bNeedDescription)
                    labelCaption.MaxLines = 1;
                labelCaption.SetBinding(Label.TextProperty, new Binding("Caption"));
                // Bottom padding goes on the caption only when there is no description; otherwise
                // the description label adds it.
                labelCaption.Padding = new Thickness(Dimentions.LeftRightBorder, 0, Dimentions.LeftRightBorder, EpgEventItemModel.g_bNeedDescription ? 0 : Dimentions.VerticalDivForElements);

                labelCaption.SetBinding(Label.HorizontalTextAlignmentProperty, new Binding("HorizontalTextAlignment"));
                FrameworkConverter.GridAdd(_MainLayout, labelCaption, 0, 0);

                if (EpgEventItemModel.g_bNeedDescription)
                {
                    _MainLayout.RowDefinitions.Add(new RowDefinition() { Height = GridLength.Auto });
                    _MainLayout.RowSpacing = 0;

                    var labelDescription = new DescriptionLabel();
                    labelDescription.SetBinding(Label.TextProperty, new Binding("Description"));
                    labelDescription.SetBinding(VisualElement.IsVisibleProperty, new Binding("DescrVisible"));
                    labelDescription.VerticalOptions = LayoutOptions.Fill;
                    labelDescription.Margin = new Thickness(0, Dimentions.CaptionAndDescriptionMinusDiv, 0, 0);
                    labelDescription.MaxLines = EpgEventItemModel.g_MaxDescriptionLines;
                    labelDescription.FontSize = Dimentions.Font_Medium;

                    labelDescription.Padding = new Thickness(Dimentions.LeftRightBorder, 0, Dimentions.LeftRightBorder, Dimentions.VerticalDivForElements);
                    FrameworkConverter.GridAdd(_MainLayout, labelDescription, 0, 1);
                    // The mark spans both rows, so it runs the full height of caption plus
                    // description.
                    Xamarin.Forms.Grid.SetRowSpan(mark, 2);
                }

                // True on any Windows platform or on Android, and passed on to the base cell
                // setup.
                var IsNeedsExtraRight = GlobalCPC.IsAnyWindowsCpcPlatform || GlobalCPC.CpcPlatform == CPCPlatform.Android;
                AfterConstructor(_MainLayout, IsNeedsExtraRight);
                View = _MainLayout;
                _MainLayout.SizeChanged += MainLayout_SizeChanged;
            }

            private void InitContextMenu()
            {
                Menus.InitContextMenu(_MainLayout, (sender, args) =>
                {
                    var item = BindingContext as EpgEventItemModel;
                    if (item != null)
                    {
                        var w = OwnerAppWindow;
                        int tmp;
                        var menus = UIC.LeftSide.MenuPage.GenMenuItems.CreateMenus3(w, UIC.LeftSide.EMenuMode.ProgDescr, new UIC.LeftSide.LeftSideInitParams { TagForResultOrSecondParam = item.Event }, out tmp, true);
                        Menus.ConvertAndSetContextMenu(menus, _MainLayout, w.UIChListState.CurrentNode, BaseEngine.GraphID.Current());
                    }
                });
            }

            void MainLayout_SizeChanged(object sender, EventArgs e)
            {

            }
        }
    }
}
