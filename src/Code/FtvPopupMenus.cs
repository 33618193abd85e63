using System.Collections.Generic;
using BaseEngine;
using UIC.AppWindows;
using Xamarin.Forms;

namespace PriroRel.Code
{
	/// <summary>The program's context menus.</summary>
	public static class FtvPopupMenus
	{
		static Dictionary<View, GraphID> _VideoMenus = new Dictionary<View, GraphID>();

		/// <summary>Where the platform opens context menus, the video's menu offers to stop its graph.</summary>
		public static void SetVideoContextMenu(View v, GraphID graphID, AppWindow wnd)
		{
			if (CPC.Customization.GlobalUI.bPossibleContextMenu)
				_VideoMenus[v] = graphID;
		}

		public static void ResetVideoContextMenu(View v)
		{
			if (v != null)
				_VideoMenus.Remove(v);
		}

		/// <summary>The platform's secondary click on a video with a menu.</summary>
		public static void OpenVideoContextMenu(View v)
		{
			if (!_VideoMenus.TryGetValue(v, out GraphID graphID))
				return;
			UIC.PlatformDepended.PlatformDialogs.ShowCustomListDlg(new List<string> { CPC.Loc.g.GetString("Stop") }, -1, "", index =>
			{
				if (index == 0)
					CPC.Engines.ProgEngine.IEnginePlatformApi.g_EnginePlatformApi.EnAPI_Graph_Close(graphID);
			}, true);
		}
	}
}
