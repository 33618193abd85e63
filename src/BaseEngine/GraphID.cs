namespace BaseEngine
{
	/// <summary>Identifies a player graph; index 0 is the main window's player.</summary>
	public partial struct GraphID
	{
		public int Index;

		public static GraphID Current()
		{
			return new GraphID();
		}
	}
}
