using System;
using UIC.Actions.Items;
using Xamarin.Forms;

namespace PriroRel.MyViews
{
	/// <summary>A slider over the zoom range: Value is the zoom in percent, and a touch reports the
	/// slider's fraction 0..1.</summary>
	public class ZoomCustomView : ContentView
	{
		Slider _Slider = new Slider(0, 1, 0) { StyleId = "ZoomSlider" };
		int _Value;
		bool _bSetting;

		public event Action<float> TouchChanging;

		public ZoomCustomView()
		{
			StyleId = "ZoomView";
			Content = _Slider;
			_Slider.ValueChanged += (s, e) =>
			{
				if (!_bSetting)
					TouchChanging?.Invoke((float)e.NewValue);
			};
		}

		public int Value
		{
			get { return _Value; }
			set
			{
				_Value = value;
				_bSetting = true;
				_Slider.Value = Math.Max(0, Math.Min(1, (value - ZoomIn.ZoomMin) / (double)(ZoomIn.ZoomMax - ZoomIn.ZoomMin)));
				_bSetting = false;
			}
		}

		/// <summary>A touch at the fraction v of the slider.</summary>
		public void Touch(double v)
		{
			_Slider.Value = v;
		}
	}
}
