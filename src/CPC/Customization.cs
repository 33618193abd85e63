using System.Collections.Generic;

namespace CPC.Customization
{
	/// <summary>The options a build of the program can change, by name.</summary>
	public class BaseCustom
	{
		public enum EBool
		{
			/// <summary>The volume OSD keeps its volume block at the left, not centred.</summary>
			VolumeDescriptionLeftAlign,
		}

		/// <summary>Parts of the program a build can leave out.</summary>
		public enum EHideFlags
		{
			EpgGrid,
		}
	}

	/// <summary>The current build's customization: defaults of its options.</summary>
	public class Manager
	{
		public static Manager Current = new Manager();

		public Dictionary<BaseCustom.EBool, bool> BoolDefaults = new Dictionary<BaseCustom.EBool, bool>();
		public HashSet<BaseCustom.EHideFlags> HideFlags = new HashSet<BaseCustom.EHideFlags>();

		public bool IsHide(BaseCustom.EHideFlags flag)
		{
			return HideFlags.Contains(flag);
		}

		/// <summary>False for an option the build does not set.</summary>
		public bool GetDefault_BoolValue(BaseCustom.EBool e)
		{
			return BoolDefaults.TryGetValue(e, out bool b) && b;
		}
	}
}

namespace CPC.Customization.Win { }
namespace CPC.Utils { }
