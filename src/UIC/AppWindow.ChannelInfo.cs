using UIC.Helpers;

namespace UIC.AppWindows
{
	public abstract partial class AppWindow
	{
		/// <summary>The channel changed: the channel info shows it.</summary>
		public void OnSetChannel()
		{
			OSD.ShowChannelInfo(this, false);
		}

		/// <summary>Center shows the channel info.</summary>
		protected bool OnKeyPressChannelInfo(UICKeyEventArgs args)
		{
			if (args.UpdatedKey == MyKeycode.DpadCenter && OSD.IsNoneOrSubtitles)
			{
				if (args.bIsDown)
					OSD.ShowChannelInfo(this, true);
				return true;
			}
			return false;
		}
	}
}
