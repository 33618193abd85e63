using BaseEngine;
using FrameworkConverter;
using Xamarin.Forms;

namespace PriroRel.PlaybackUI
{
	/// <summary>
	/// Covers the previous channel's last picture with a black rectangle from a channel change until
	/// the player has started the new one.
	/// </summary>
	class HidePrevChannelPictureManager
	{
		BoxView _BlackRect = new BoxView { StyleId = "hideprev", Color = ProgSharedRes.MyColors.Black, IsVisible = false, InputTransparent = true };

		public HidePrevChannelPictureManager(out View blackRect)
		{
			blackRect = _BlackRect;
		}

		public void OnSetChannel() { _BlackRect.IsVisible = true; }
		public void OnInitPlayer() { _BlackRect.IsVisible = false; }
		public void Destroy() { _BlackRect.IsVisible = false; }
	}

	/// <summary>The subtitles of a graph, kept over the picture's rectangle (through Margin).</summary>
	class SubtitlesPanelOverVideo
	{
		Grid _View = new DefaultFrameworkGrid("subtitles") { InputTransparent = true };
		GraphID _GraphID;

		public SubtitlesPanelOverVideo(out View v, GraphID graphID)
		{
			v = _View;
			_GraphID = graphID;
		}

		public Thickness Margin
		{
			get { return _View.Margin; }
			set { _View.Margin = value; }
		}

		/// <summary>The picture's size; the device sends no subtitle text, so nothing is drawn at it.</summary>
		public void OnInitSize(double width, double height) { }

		public void OnCurrentGraphChanged(GraphID graphID)
		{
			_GraphID = graphID;
		}

		public void OnDestroy() { }
	}
}
