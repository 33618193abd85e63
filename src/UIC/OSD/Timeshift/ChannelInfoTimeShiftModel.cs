using System;
using BaseTypes;
using UIC.AppWindows;
using UIC.Helpers;
using Xamarin.Forms;

namespace UIC.OSD.Timeshift
{
	/// <summary>The timeshift place of the channel info. The device keeps no live buffer, so it never
	/// tracks a position of its own and takes no keys; it is hidden during an error.</summary>
	public class ChannelInfoTimeShiftModel
	{
		public AppWindow OwnerAppWindow;
		ContentView _Zone;

		public ChannelInfoTimeShiftModel(ContentView zone, Action<DateTime, EpgEvent> onChangedCurrentEpgEvent, bool engineWorking, bool isManualChannelInfo, AppWindow wnd)
		{
			_Zone = zone;
			OwnerAppWindow = wnd;
		}

		public bool IsTimeShiftControlTrackingMode => false;

		public void OnTimer()
		{
		}

		public bool OnKeypress(UICKeyEventArgs args, out bool result)
		{
			result = false;
			return false;
		}

		public void _StateManager_UpdateTimeshiftVisibleAfterErrorChange()
		{
			_Zone.IsVisible = !CPC.Engines.GraphStatus.g_CurrentStatus.IsError;
		}

		public void OnUpdateSize(EVideoPanelMode mode)
		{
		}

		public void OnDestory()
		{
		}
	}
}
