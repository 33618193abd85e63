namespace PriroRel.Code
{
	public static partial class FTVDisplayState
	{
		/// <summary>Radius of the screen's rounded corners; none on this host.</summary>
		public static double RoundConterRarius = 0;
	}
}
