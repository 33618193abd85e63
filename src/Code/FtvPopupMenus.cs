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
		static Dictionary<View, ChList.Node> _GuideMenus = new Dictionary<View, ChList.Node>();

		/// <summary>Where the platform opens context menus, the video's menu offers to stop its graph.</summary>
		public static void SetVideoContextMenu(View v, GraphID graphID, AppWindow wnd)
		{
			if (CPC.Customization.GlobalUI.bPossibleContextMenu)
				_VideoMenus[v] = graphID;
		}

		/// <summary>Where the platform opens context menus, the guide's menu offers to play the node's channel.</summary>
		public static void SetGuideContextMenu(View v, bool bGrid, ChList.Node node, AppWindow wnd)
		{
			if (CPC.Customization.GlobalUI.bPossibleContextMenu && node != null)
				_GuideMenus[v] = node;
		}

		/// <summary>The platform's secondary click on a guide with a menu.</summary>
		public static void OpenGuideContextMenu(View v)
		{
			if (!_GuideMenus.TryGetValue(v, out ChList.Node node) || node.Channel == null)
				return;
			UIC.PlatformDepended.PlatformDialogs.ShowCustomListDlg(new List<string> { CPC.Loc.g.GetString("Play") }, -1, "", index =>
			{
				if (index == 0)
					CPC.Engines.CurrentChannelStore.UI_SetChannelByNumber(node.Channel.m_ID.m_Number);
			}, true);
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
