using System;
using Xamarin.Forms;

namespace FrameworkConverter
{
	public static partial class FrameworkConverter
	{
		/// <summary>Runs the action on the UI thread after each size change of the view, once the
		/// layout pass is over; true when it was installed (always on this framework).</summary>
		public static bool SetDelayedSizeChangedIfNeed(View v, Action a)
		{
			v.SizeChanged += (s, e) => CPC.PlatformDepended.Sync.UIRunAsync(a);
			return true;
		}
	}
}
