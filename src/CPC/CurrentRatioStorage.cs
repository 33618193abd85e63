using System.Collections.Generic;
using BaseTypes;

namespace CPC.Helpers
{
	/// <summary>
	/// The aspect ratio the video surface uses: the ratio the video reports, unless one was set by hand
	/// for the current channel; a ratio set by hand is kept per channel.
	/// </summary>
	public class CurrentRatioStorage
	{
		public enum ERatioSource
		{
			Manual,
			FromVideoSize,
		}

		Dictionary<int, Ratio> _ManualByChannel = new Dictionary<int, Ratio>();
		int _ChannelNumber;
		Ratio _VideoRatio;
		ELetterBox _LetterBox = ELetterBox.None;

		public Ratio Ratio { get; private set; }

		/// <summary>X/Y as a number; 0 while no ratio is known.</summary>
		public float Value => Ratio.Y == 0 ? 0f : Ratio.X / (float)Ratio.Y;

		public void OnSetChannel(Channel ch)
		{
			_ChannelNumber = ch == null ? 0 : ch.m_ID.m_Number;
			Update();
		}

		public void SetFromERatio2(Ratio ratio, ERatioSource source)
		{
			if (source == ERatioSource.Manual)
				_ManualByChannel[_ChannelNumber] = ratio;
			else
				_VideoRatio = ratio;
			Update();
		}

		public void SetChannelLetterBox(ELetterBox lb)
		{
			_LetterBox = lb;
		}

		/// <summary>The extra zoom of the letterbox mode; 1 without one.</summary>
		public float CalculAddZoomFromLetterBox()
		{
			return 1f;
		}

		void Update()
		{
			Ratio = _ManualByChannel.TryGetValue(_ChannelNumber, out Ratio r) ? r : _VideoRatio;
		}
	}
}
