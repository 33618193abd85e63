using System;
using PriroRel.OSD.ChannelInfo;
using UIC;
using UIC.AppWindows;
using UIC.UIElemetModels;
using UIC.UIElemetModels.TopButtons;
using Xamarin.Forms;

namespace PriroRel.UIElements.TopPanel
{
	/// <summary>A text item of the toolbar: it takes its text's width, or hides.</summary>
	public abstract class TopPanelLabelView : ITopPanelItem
	{
		protected Label _Label = new Label { VerticalOptions = LayoutOptions.Center };
		protected AppWindow OwnerAppWindow;

		protected TopPanelLabelView(IGroup parent, AppWindow wnd)
		{
			OwnerAppWindow = wnd;
			_Label.StyleId = GetType().Name;
			OnTimer();
			parent.AddChild(_Label);
		}

		public abstract void OnTimer();

		public bool ITopPanelItem_UpdateWidthPull(ref double width)
		{
			double w = _Label.Measure(double.PositiveInfinity, double.PositiveInfinity).Request.Width;
			_Label.IsVisible = width >= w;
			if (_Label.IsVisible)
				width -= w;
			return _Label.IsVisible;
		}

		public void OnDestroy()
		{
		}
	}

	/// <summary>The time of day.</summary>
	public partial class TopPanelClockView : TopPanelLabelView
	{
		public TopPanelClockView(IGroup parent, AppWindow wnd) : base(parent, wnd) { }

		public override void OnTimer()
		{
			_Label.Text = DateTime.Now.ToString("HH:mm");
		}
	}

	/// <summary>The battery charge of a phone; the host reports none, so it stays empty.</summary>
	public class TopPanelBatteryLevelView : TopPanelLabelView
	{
		public TopPanelBatteryLevelView(IGroup parent, AppWindow wnd) : base(parent, wnd) { }

		public override void OnTimer()
		{
		}
	}

	/// <summary>The sound level and mute in the toolbar: a minimum width in the priority pass, then
	/// what width is left, up to the volume bar's maximum.</summary>
	public class TopPanelVolumeView : ITopPanelItem
	{
		public StackLayout Root = new StackLayout { StyleId = "TopPanelVolumeView", Orientation = StackOrientation.Horizontal, Spacing = Dimentions.ToolBarButtonDiv };
		VolumeControlHelper _Helper;
		AppWindow OwnerAppWindow;
		bool _bSecondLine;

		public static double MinWidth => Dimentions.ToolBarButtonSize * 3;

		public TopPanelVolumeView(AppWindow wnd)
		{
			OwnerAppWindow = wnd;
			Root.WidthRequest = MinWidth;
		}

		public void AfterCreate()
		{
			_Helper = new VolumeControlHelper(OwnerAppWindow, Root);
		}

		public void SetSecondLineMode(bool b)
		{
			_bSecondLine = b;
			Root.WidthRequest = -1;
		}

		public bool ITopPanelItem_UpdateWidthPull(ref double width)
		{
			Root.IsVisible = width >= MinWidth;
			if (Root.IsVisible)
				width -= MinWidth;
			return Root.IsVisible;
		}

		/// <summary>width is what is left after all items took theirs.</summary>
		public void ApplyWidth(double width)
		{
			if (Root.IsVisible && !_bSecondLine)
				Root.WidthRequest = Math.Min(MinWidth + Math.Max(0, width), Dimentions.ToolBarVolumeMaxWidth);
		}

		public void OnDestroy()
		{
			if (_Helper != null)
				_Helper.OnDestroy();
		}
	}
}
