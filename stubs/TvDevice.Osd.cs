// Stand-in for the TV device's sound output: the level and mute that the program sets.
namespace Stubs
{
	public partial class TvDevice
	{
		public int Volume = 50;
		public bool Mute;
	}
}
