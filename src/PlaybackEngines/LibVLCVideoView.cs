// Stand-in for the VLC player's video view: the same plain surface as NativeSurfaceView.
using BaseEngine;

namespace PriroRel.PlaybackEngines
{
	public class LibVLCVideoView : PriroRel.MyViews.NativeSurfaceView
	{
		public override EVideoPanelOfPlayerType GetSurfaceType() { return EVideoPanelOfPlayerType.AndroidVlcView; }
	}
}
