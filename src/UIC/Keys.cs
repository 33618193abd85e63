namespace UIC.Helpers
{
	/// <summary>The remote and keyboard keys the program knows, by the names the code uses.</summary>
	public enum MyKeycode
	{
		Unknown,
		KEY_0, KEY_1, KEY_2, KEY_3, KEY_4, KEY_5, KEY_6, KEY_7, KEY_8, KEY_9,
		DpadUp,
		DPAD_DOWN,
		DpadLeft,
		DpadRight,
		DpadCenter,
		Escape,
		Back,
		Menu,
		F8,
	}

	/// <summary>A key press or release as the platform reports it.</summary>
	public class UICKeyEventArgs
	{
		public MyKeycode Key { get; private set; }

		/// <summary>The key after the user's key mapping; without a mapping the key itself.</summary>
		public MyKeycode UpdatedKey { get; private set; }

		public bool bIsDown { get; private set; }

		public UICKeyEventArgs(MyKeycode key, bool isDown)
		{
			Key = key;
			UpdatedKey = key;
			bIsDown = isDown;
		}
	}
}
