using System;
using UIC;
using UIC.Layouts;
using Xamarin.Forms;

namespace PriroRel.MainForm
{
	/// <summary>
	/// Places the side area (OSD parent panel over the side menu) and the video in the root grid:
	/// in landscape the side area is a column beside the video (left, or right in right-menu mode),
	/// in portrait it is the row under a 16:9 video.
	/// </summary>
	internal class LeftMenuAndOsdLayoutManager
	{
		/// <summary>The side column's width in landscape, at most a third of the window.</summary>
		const double SideWidth = 360;

		PanelsLayoutManagerForms _Owner;
		StackLayout _SideArea = new StackLayout { Spacing = 0, StyleId = "SideArea" };
		View _RightDescriptionFrame;
		double _RadioOnTopMinHeight;
		bool _bPlaced;

		public LeftMenuAndOsdLayoutManager(PanelsLayoutManagerForms owner)
		{
			_Owner = owner;
		}

		public int VideoColumn { get; private set; }
		public int VideoRow { get; private set; }

		public void UpdatePanelSizes(PanelsLayoutManager.EPLMMode mode, bool force, bool inResizeTime)
		{
			Grid root = _Owner.RootLayout;
			if (!_bPlaced)
			{
				_bPlaced = true;
				_SideArea.Children.Add(_Owner._OsdParentPanel.Root2);
				_Owner._LeftPanel.Root2.VerticalOptions = LayoutOptions.FillAndExpand;
				_SideArea.Children.Add(_Owner._LeftPanel.Root2);
				root.Children.Add(_SideArea);
				_Owner._ResizeDivFrame.WidthRequest = 2;
				root.Children.Add(_Owner._ResizeDivFrame);
			}
			if (mode == PanelsLayoutManager.EPLMMode.Unknown)
				return;

			DisplayState ds = _Owner.OwnerAppWindow.DisplayState;
			bool portrait = ds.IsPortrait;
			root.BatchBegin();
			root.RowDefinitions.Clear();
			root.ColumnDefinitions.Clear();
			int sideColumn = 0, sideRow = 0;
			if (portrait)
			{
				double videoHeight = Math.Max(ds.ScreenWidthDip * 9 / 16, _RadioOnTopMinHeight);
				root.RowDefinitions.Add(new RowDefinition { Height = videoHeight });
				root.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
				root.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
				VideoColumn = 0; VideoRow = 0; sideRow = 1;
			}
			else
			{
				double side = Math.Min(SideWidth, ds.ScreenWidthDip / 3);
				root.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
				var sideDef = new ColumnDefinition { Width = side };
				var videoDef = new ColumnDefinition { Width = GridLength.Star };
				root.ColumnDefinitions.Add(Options.RightMenuMode ? videoDef : sideDef);
				root.ColumnDefinitions.Add(Options.RightMenuMode ? sideDef : videoDef);
				sideColumn = Options.RightMenuMode ? 1 : 0;
				VideoColumn = 1 - sideColumn; VideoRow = 0;
			}
			PanelsLayoutManagerForms.RootLayoutVideoRowIndex = VideoRow;
			Grid.SetColumn(_SideArea, sideColumn);
			Grid.SetRow(_SideArea, sideRow);
			Grid.SetColumn(_Owner._ResizeDivFrame, sideColumn);
			Grid.SetRow(_Owner._ResizeDivFrame, sideRow);
			_Owner._ResizeDivFrame.HorizontalOptions = Options.RightMenuMode ? LayoutOptions.Start : LayoutOptions.End;
			foreach (View v in root.Children)
			{
				// Everything else in the root grid (background, video panels, description) sits in
				// the video cell; popups cover the whole window.
				if (v == _SideArea || v == _Owner._ResizeDivFrame)
					continue;
				if (v is PopupDialogs.PopupBaseDialog)
				{
					Grid.SetColumnSpan(v, root.ColumnDefinitions.Count);
					Grid.SetRowSpan(v, root.RowDefinitions.Count);
					continue;
				}
				Grid.SetColumn(v, VideoColumn);
				Grid.SetRow(v, VideoRow);
			}
			if (_RightDescriptionFrame != null)
				_RightDescriptionFrame.WidthRequest = portrait ? -1 : Math.Min(SideWidth, ds.ScreenWidthDip / 3);
			root.BatchCommit();
		}

		public void _OsdParentPanel_SizeChanged(object sender, EventArgs e)
		{
			_Owner.UpdateDivState2(_Owner._OsdParentPanel.Root2);
		}

		/// <summary>The channel list description sits at the far side of the video.</summary>
		public void AddRightChListDescriptionFrame(View v)
		{
			_RightDescriptionFrame = v;
			v.HorizontalOptions = Options.RightMenuMode ? LayoutOptions.Start : LayoutOptions.End;
			FrameworkConverter.FrameworkConverter.GridAdd(_Owner.RootLayout, v, VideoColumn, VideoRow);
			UpdatePanelSizes(_Owner.PlmMode, true, false);
		}

		public void RemoveRightChListDescriptionFrame(View v)
		{
			_Owner.RootLayout.Children.Remove(v);
			_RightDescriptionFrame = null;
		}

		public void OnRadioOnTopMinHeightChange(double h)
		{
			_RadioOnTopMinHeight = h;
			UpdatePanelSizes(_Owner.PlmMode, true, false);
		}
	}
}
