using System;

namespace CPC.Engines
{
	/// <summary>The engine's sound: level and mute of the player device.</summary>
	public static class Audio
	{
		public enum EControlType
		{
			/// <summary>The program sets the level itself.</summary>
			Own,
			/// <summary>The parent (system or host) controls the level.</summary>
			Parent,
		}

		public static EControlType ControlType = EControlType.Own;
		public const int VolumeMax = 100;
		public const int VolumeStep = 5;

		/// <summary>Raised after the level or mute changed.</summary>
		public static event Action OnChanged;

		public static int Volume => Stubs.TvDevice.Current.Volume;
		public static bool Mute => Stubs.TvDevice.Current.Mute;

		/// <summary>Sets the level, kept within 0..VolumeMax.</summary>
		public static void SetVolume(int v)
		{
			Stubs.TvDevice.Current.Volume = Math.Max(0, Math.Min(VolumeMax, v));
			OnChanged?.Invoke();
		}

		public static void SetMute(bool mute)
		{
			Stubs.TvDevice.Current.Mute = mute;
			OnChanged?.Invoke();
		}
	}

	public static partial class Main
	{
		/// <summary>True when an outside player plays the video; this program plays it itself.</summary>
		public static bool IsExternalPlayer;
	}
}
