namespace BaseTypes
{
	/// <summary>A display aspect ratio X:Y, e.g. 16:9.</summary>
	public struct Ratio
	{
		public int X, Y;

		public Ratio(int x, int y)
		{
			X = x; Y = y;
		}
	}

	/// <summary>How a letterboxed picture is enlarged to cut its black bands.</summary>
	public enum ELetterBox
	{
		None,
	}
}
