namespace UIC.Helpers
{
	/// <summary>The phases of a touch.</summary>
	public enum EMyTouchAction
	{
		Down,
		Move,
		Up,
	}
}
