/*
 * Hosts the EPG list as a panel. CreateView builds a vertical layout holding a toolbar and the
 * EpgListModel's list view. Commands, search text and left/right keys are routed to the model or
 * the toolbar. Data loads later in AfterCreatePanel on a background task, which waits 500 ms first
 * except on Windows and browser platforms, then calls AfterCreate on the UI thread unless the
 * panel was destroyed. The other handlers use the model and toolbar that CreateView creates, so it
 * must run before them.
 */
using CPC.Code.FormatData;
using CPC.Customization;
using CPC.PlatformDepended;
using CPC.Runtime.Accessories.AppServices.Logging;
using EPG;
using EPG.Data;
using NoPCL;
using ProgLang;
using ProgSharedRes;
using System;
using System.Threading;
using System.Threading.Tasks;
using UIC;
using UIC.AppWindows;
using UIC.Epg;
using UIC.Helpers;
using UIC.LeftMenuPages;
using UIC.OptionsElements;
using UIC.UIElemetModels;
using UIC.UIElemetModels.MyBundles;
using UIC.UIElemetModels.TopButtons;
using Xamarin.Forms;

namespace PriroRel.UIEpg
{
	internal class EpgListPanel : BaseEpgVideoPanel, IUIKeyEvent, ISearchTextPanelOwner, IEpgPanelCommands
	{
		StackLayout _MainLayout = new StackLayout();

		private EpgListModel _EpgListModel;
		private EpgPanelToolbar _Toolbar;

		/// <summary>
		/// Set in OnBeforeDestroyView and checked by the delayed AfterCreate callback, so a late
		/// callback does not touch a torn-down model.
		/// </summary>
		bool _bDestroed;

		private View _EpgItemsView;

		public EpgListPanel(AppWindow wnd) : base(wnd)
		{
		}

		public override void AfterCreatePanel()
		{
			PriroRel.Code.FtvPopupMenus.SetGuideContextMenu(_MainLayout, false, OwnerAppWindow.UIChListState.CurrentNode, OwnerAppWindow);

			// show without any data first (PI etc), after all opened
			Task.Run(() =>
			{
				if (!CPC.Customization.GlobalCPC.IsAnyWindowsCpcPlatform && CPC.Customization.GlobalCPC.CpcPlatform != ClientPlatform.Browser)
					Thread.Sleep(500);

				Sync.UIRunAsync(() =>
				{
					if (!_bDestroed)
						_EpgListModel.AfterCreate();
				});
			});
		}

		public override bool OnBackPressed(EBackType bt, bool isHardwareKey)
		{
			if (_Toolbar != null)
				return _Toolbar.OnBackPressed();

			return false;
		}

		/// <summary>
		/// In EPG_LIST mode this shows the guide. If customization hides the EPG grid, the press is
		/// consumed with no action. Otherwise it switches to the EPG_GRID menu for the current
		/// playback channel, or for the current node when it is a group. Returns true on every
		/// path.
		/// </summary>
		public override bool OnMenuButton(bool fromBindedKey)
		{
			if (OwnerAppWindow.IUIMainApi_GetMenuMode() == ELeftPanelMode.EPG_LIST)
			{
				UIC.Actions.Items.SwitchToGuide.ShowGuide(false);
				return true;
			}

			if (CPC.Customization.Manager.Current.IsHide(BaseCustom.EHideFlags.EpgGrid))
				return true;

			MenuPanelInitParams mp = new MenuPanelInitParams(EMenuMode.EPG_GRID);
			mp._SetChannelParams = CPC.Engines.CurrentChannelStore.CurrentPlaybackChannelParams;

			if (OwnerAppWindow.UIChListState.CurrentNode != null && OwnerAppWindow.UIChListState.CurrentNode.Type == ChList.Node.EType.GROUP)
				mp._SetChannelParams = new CPC.Engines.SetChannelParams(OwnerAppWindow.UIChListState.CurrentNode, false);

			// EpgGridSettings.EpgMode - do not stop play etc! try to play only
			OwnerAppWindow.IUIMainApi_SwitchMode(ELeftPanelMode.EPG_LIST, EpgGridSettings.EpgMode, mp);

			return true;
		}

		public override View CreateView(MyBundle state)
		{
			_MainLayout.HorizontalOptions = LayoutOptions.FillAndExpand;
			_MainLayout.VerticalOptions = LayoutOptions.FillAndExpand;

			_Toolbar = new EpgPanelToolbar(_MainLayout, this);

			UIElemetModelsViewCreator creator = new PriroRel.UIElements.UIElementCreatorForms(new PriroRel.UIElements.MyStackLayoutGroup(_MainLayout));
			LeftMenuPageModelContext context = new LeftMenuPageModelContext(new LeftMenuPageModelContext.ContextParams(state, creator, OwnerAppWindow));

			_EpgListModel = new EpgListModel(context, creator.RootGroup, EpgListModel.EIntegrationMode.MAIN_SINGLE_TOOLWIDNOW);

			_EpgItemsView = _EpgListModel.GetViewObject() as View;
			_EpgItemsView.VerticalOptions = LayoutOptions.FillAndExpand; // it is Ok for mobile(ok for win crash zoom)

			_MainLayout.Children.Add(_EpgItemsView);

#pragma warning disable 612
			// Full screen height is only a starting value; _MainLayout_SizeChanged replaces it
			// once the layout has been sized.
			_EpgItemsView.HeightRequest = OwnerAppWindow.DisplayState.ScreenHeightDip;
#pragma warning restore 612

			_MainLayout.SizeChanged += _MainLayout_SizeChanged;

			BaseEpgOnCreate(true);

			_EpgListModel.InitToolbar(this, _Toolbar.RequestFocus);

			return _MainLayout;
		}

		/// <summary>
		/// The layout takes its parent's height and the list gets what remains below the first
		/// child. Example: parent 800 and first child 60 give the list 740.
		/// </summary>
		private void _MainLayout_SizeChanged(object sender, EventArgs e)
		{
			double height = (_MainLayout.Parent as View).Height;
			_MainLayout.HeightRequest = height;

			_EpgItemsView.HeightRequest = height - _MainLayout.Children[0].Height; // line
		}

		protected override void UpdateSchedulerList(object sender, EventArgs ar)
		{
			_EpgListModel.SendSimpleCommand(EUICSimpleCommands.EPG_UPDATE);
		}

		public override void OnBeforeDestroyView()
		{
			_bDestroed = true;
			_EpgListModel.OnBeforeDestroy();

			BaseEpgOnDestroy();

			if (_Toolbar != null)
				_Toolbar.OnDestroy();
		}

		public override void OnAfterDestoryView()
		{
		}

		/// <summary>
		/// EPG_SEARCH is handled here by switching the toolbar into search mode; every other
		/// command goes to the model.
		/// </summary>
		public override bool SendSimpleCommand(EUICSimpleCommands cmd)
		{
			if (cmd == EUICSimpleCommands.EPG_SEARCH)
			{
				_Toolbar.EnableSearchMode();
				return true;
			}

			return _EpgListModel.SendSimpleCommand(cmd);
		}

		/// <summary>
		/// The channel is played before the marker is placed.
		/// </summary>
		public void AfterSearch()
		{
			_EpgListModel.SendSimpleCommand(EUICSimpleCommands.EPG_PLAY_CHANNEL);
			_EpgListModel.SendSimpleCommand(EUICSimpleCommands.EPG_MARKER);
		}

		protected override void OnTimer(object source, EventArgs e)
		{
			lock (this)
			{
				_Toolbar.OnTimer();
			}
		}

		/// <summary>
		/// RightMenuMode swaps directions: one arrow sends UP_TAB to the window, the other moves
		/// focus to the toolbar.
		/// </summary>
		public void IUIKeyEvent_OnRight()
		{
			if (Options.RightMenuMode)
				OwnerAppWindow.IUIMainApi_SendSimpleCommand(EUICSimpleCommands.UP_TAB);
			else
				_Toolbar.RequestFocus();
		}

		public void IUIKeyEvent_OnLeft()
		{
			if (!Options.RightMenuMode)
				OwnerAppWindow.IUIMainApi_SendSimpleCommand(EUICSimpleCommands.UP_TAB);
			else
				_Toolbar.RequestFocus();
		}

		public void IUIKeyEvent_OnFocus()
		{
			_Toolbar.RequestFocus();
		}

		public void ISearchTextPanelOwner_OnEnterKey(string txt)
		{
			_EpgListModel.DoSearch(txt, false);
		}

		public void ISearchTextPanelOwner_OnMenu()
		{
			OnMenuButton(false);
		}

		/// <summary>
		/// Every text change runs the same search as the Enter key.
		/// </summary>
		public void ISearchTextPanelOwner_OnTextChanged(string txt)
		{
			_EpgListModel.DoSearch(txt, false);
		}

		public void ISearchTextPanelOwner_OnKeyPress(UICKeyEventArgs UicArgs, ref bool handled)
		{
		}

		public void ISearchTextPanelOwner_OnTextBoxPanelFocus()
		{

		}

		public bool ISearchTextPanelOwner_IsNeedSearchButton()
		{
			return true;
		}

		public void IEpgPanelCommands_Menu()
		{
			OnMenuButton(false);
		}

		public bool IsNeedLeftPanelCaption()
		{
			return true;
		}
	}
}
