using UIC.Helpers;

namespace UIC.AppWindows
{
	public abstract partial class AppWindow
	{
		public EVideoPanelMode IUIMainApi_VideoPanel_GetMode()
		{
			return VideoPanelManager.VideoPanelMode;
		}

		/// <summary>The channel changed: the channel info shows it.</summary>
		public void OnSetChannel()
		{
			OSD.ShowChannelInfo(this, false);
		}

		/// <summary>Digit keys tune to the channel of that number; Center shows the channel info;
		/// the shown channel info takes the keys first.</summary>
		bool OnKeyPressChannelInfo(UICKeyEventArgs args)
		{
			if (OSD.OnKeypressChannelInfo(args))
				return true;
			MyKeycode key = args.UpdatedKey;
			if (key >= MyKeycode.KEY_0 && key <= MyKeycode.KEY_9)
			{
				int number = key - MyKeycode.KEY_0;
				if (args.bIsDown && Stubs.TvDevice.Current.Channels.Exists(c => c.Number == number))
					CPC.Engines.CurrentChannelStore.SetChannel(number);
				return true;
			}
			if (key == MyKeycode.DpadCenter && OSD.IsNoneOrSubtitles)
			{
				if (args.bIsDown)
					OSD.ShowChannelInfo(this, true);
				return true;
			}
			return false;
		}
	}
}
