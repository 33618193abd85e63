namespace UIC.Managers
{
	public enum ELockOrientation
	{
		None,
		Portrait,
	}
}

namespace CPC.Helpers
{
	using UIC.Managers;

	/// <summary>Asks the platform to keep the screen in one orientation; None lets it rotate.</summary>
	public static class LockOrientation
	{
		public static ELockOrientation Mode { get; private set; }

		public static void SetMode(ELockOrientation mode)
		{
			Mode = mode;
		}
	}
}

namespace UIC.AppWindows
{
	/// <summary>What the side menu shows.</summary>
	public enum ELeftPanelMode
	{
		FirstLevel,
		EPG_LIST,
		NewGroups01,
		NewGroups02,
		/// <summary>The side menu shows nothing.</summary>
		None,
	}
}
