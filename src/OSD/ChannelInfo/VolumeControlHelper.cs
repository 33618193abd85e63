using CPC.Engines;
using UIC.AppWindows;
using Xamarin.Forms;

namespace PriroRel.OSD.ChannelInfo
{
	/// <summary>Shows the sound level and mute in a layout, with a slider that sets the level;
	/// follows each change of the engine's sound until OnDestroy.</summary>
	public class VolumeControlHelper
	{
		Label _Level = new Label { StyleId = "VolumeLevel", VerticalOptions = LayoutOptions.Center };
		Slider _Slider = new Slider(0, Audio.VolumeMax, 0) { StyleId = "VolumeSlider", HorizontalOptions = LayoutOptions.FillAndExpand, VerticalOptions = LayoutOptions.Center };
		bool _bUpdating;

		public VolumeControlHelper(AppWindow wnd, StackLayout layout)
		{
			layout.Children.Add(_Level);
			layout.Children.Add(_Slider);
			_Slider.ValueChanged += (s, e) =>
			{
				if (!_bUpdating)
					Audio.SetVolume((int)e.NewValue);
			};
			Audio.OnChanged += Update;
			Update();
		}

		public void Update()
		{
			_bUpdating = true;
			_Slider.Value = Audio.Volume;
			_bUpdating = false;
			_Level.Text = Audio.Mute ? "Mute" : Audio.Volume + "%";
		}

		public void OnDestroy()
		{
			Audio.OnChanged -= Update;
		}
	}
}
