/*
 * Builds the one-row toolbar grid shared by EPG panels. It holds a clock, a zero-width
 * non-focusable entry, a fixed-height placeholder button and a star-sized empty column overlaid
 * with a touch receiver for moving the window. OnTimer posts the clock update to the UI thread and
 * OnDestroy tears the clock down; both lock on the instance, so they do not interleave.
 */
using CPC.ChList;
using CPC.PlatformDepended;
using UIC.EpgPanels;
using UIC.EpgSearch;
using UIC.Epg;
using NoPCL;
using PriroRel.MyViews;
using ProgSharedRes;
using UIC;
using UIC.AppWindows;
using UIC.Layouts;
using UIC.Translations;
using UIC.UIElemetModels;
using UIC.UIElemetModels.TopButtons;
using PriroRel.UIElements.TopPanel;
using PriroRel.MainForm.LeftCaption.Elements;
using PriroRel.UIElements;
using EPG.Data;
using CPC.PlatformDepended.Fonts;
using FrameworkConverter;
using Xamarin.Forms;

namespace PriroRel.UIEpg
{
	internal class EpgPanelToolbarBase
	{
		protected Grid _MainLayout = new DefaultFrameworkGrid(nameof(EpgPanelToolbarBase));
		protected MyGridGroupHor _MyMainLayoutGroup;
		protected TopPanelClockView _TopPanelClockView;
		protected WindowButtonsHelper _WindowButtonsHelper;

		protected TopButtonsParams _ButtonBaseParams;

		protected AppWindow OwnerAppWindow;


		public EpgPanelToolbarBase(AppWindow wnd)
		{
			OwnerAppWindow = wnd;

			_ButtonBaseParams = new TopButtonsParams(null, false, wnd);

			_MainLayout.BackgroundColor = MyColors.EpgPanelBackground;
			_MainLayout.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
			_MainLayout.ColumnSpacing = Dimentions.ToolBarButtonDiv;
			_MainLayout.HorizontalOptions = LayoutOptions.FillAndExpand;
			_MainLayout.VerticalOptions = LayoutOptions.Center;

			_MyMainLayoutGroup = new MyGridGroupHor(_MainLayout);

			_TopPanelClockView = new TopPanelClockView(_MyMainLayoutGroup, OwnerAppWindow);

			NativeEntry txt_FOR_FOCUS = new NativeEntry(OwnerAppWindow); // fake for proper first focus
			txt_FOR_FOCUS.WidthRequest = 0;
			txt_FOR_FOCUS.Focusable = false;
			// A negative left margin equal to the column spacing cancels the gap the zero-width
			// entry would add.
			txt_FOR_FOCUS.Margin = new Thickness(-_MainLayout.ColumnSpacing, txt_FOR_FOCUS.Margin.Top, 0, txt_FOR_FOCUS.Margin.Bottom);
			_MyMainLayoutGroup.AddChild(txt_FOR_FOCUS);

			// Gives the row the height of a real toolbar button even when no buttons are added.
			_MyMainLayoutGroup.AddChild(new FakeTopButtonForFixHeight(_ButtonBaseParams));

			// just empty space
			int starColumn = _MyMainLayoutGroup.AddStarChild(new Grid { HorizontalOptions = LayoutOptions.FillAndExpand }, false);
			// The touch receiver overlays the star column's cell, so the empty space takes the
			// touches.
			_MainLayout.GridAdd(new NativeTouchReceiverMoveWnd(OwnerAppWindow), starColumn, 0);
		}

		public void OnDestroy()
		{
			lock (this)
			{
				if (_TopPanelClockView != null)
					_TopPanelClockView.OnDestroy();
			}
		}

		/// <summary>
		/// Callers may run off the UI thread, so the clock update is posted to it and takes the
		/// same lock as OnDestroy.
		/// </summary>
		public void OnTimer()
		{

			Sync.UIRunAsync(() =>
			{
				lock (this)
				{
					if (_TopPanelClockView != null)
						_TopPanelClockView.OnTimer();
				}
			});
		}
	}
}
