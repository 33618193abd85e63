using System;
using PriroRel.OSD.ChannelInfo;
using UIC.AppWindows;
using UIC.Helpers;
using UIC.OSD.ChannelInfo;
using Xamarin.Forms;

namespace UIC.OSD
{
	/// <summary>The channel info panel of the OSD: shown over the video, kept current each second.</summary>
	public partial class OSDManager
	{
		ChannelInfoModel _ChannelInfoModel;
		ChannelInfoViews _ChannelInfoViews;

		public bool LeftMenuVisible_LastValue;

		public event Action<bool> LeftMenuVisibleChanged;

		internal ChannelInfoViews ChannelInfoViews => _ChannelInfoViews;

		/// <summary>Shows the channel info for the channel that plays now, or refreshes it when shown.</summary>
		public void ShowChannelInfo(AppWindow wnd, bool isManualChannelInfo)
		{
			if (_ChannelInfoModel == null)
			{
				// With no side panel the channel info is the full OSD over the video.
				if (wnd.VideoPanelManager.VideoPanelMode == EVideoPanelMode.None)
					wnd.VideoPanelManager.SetMode(EVideoPanelMode.FullOSD);
				_ChannelInfoViews = new ChannelInfoViews(wnd);
				ChannelInfoModel model = new ChannelInfoModel(_ChannelInfoViews, isManualChannelInfo);
				_ChannelInfoModel = model;
				CurrentView = _ChannelInfoViews.Zones.RootView;
				PriroRel.MainForm.PanelsLayoutManagerForms layout = (PriroRel.MainForm.PanelsLayoutManagerForms)wnd.PanelsLayout;
				FrameworkConverter.FrameworkConverter.GridAdd(layout.RootLayout, CurrentView, layout._LeftMenuAndOsdLayoutManager.VideoColumn, layout._LeftMenuAndOsdLayoutManager.VideoRow);
				Device.StartTimer(TimeSpan.FromSeconds(1), () =>
				{
					model.OnTimer();
					return model._bWorking;
				});
			}
			_ChannelInfoModel.OnSetChannel();
		}

		/// <summary>Closes the shown panel; the record mark has no panel of its own here.</summary>
		public void ToNoneOrRecordMode()
		{
			if (_ChannelInfoModel == null)
				return;
			lock (_ChannelInfoModel)
				_ChannelInfoModel._bWorking = false;
			_ChannelInfoModel.OnDestroy();
			AppWindow wnd = _ChannelInfoViews.OwnerAppWindow;
			if (wnd.VideoPanelManager.VideoPanelMode == EVideoPanelMode.FullOSD)
				wnd.VideoPanelManager.SetMode(EVideoPanelMode.None);
			((Layout<View>)CurrentView.Parent)?.Children.Remove(CurrentView);
			_ChannelInfoModel = null;
			_ChannelInfoViews = null;
			CurrentView = null;
		}

		/// <summary>The timeshift control lives in the channel info panel.</summary>
		public void ShowTimeshift(bool show)
		{
		}

		/// <summary>Keys for the shown channel info: its own first (F8 retries on error), Escape and Back close it.</summary>
		internal bool OnKeypressChannelInfo(UICKeyEventArgs args)
		{
			if (_ChannelInfoModel == null)
				return false;
			if (_ChannelInfoModel.OnKeypress(args, out bool result))
				return result;
			if (args.UpdatedKey == MyKeycode.Escape || args.UpdatedKey == MyKeycode.Back)
			{
				if (args.bIsDown)
					ToNoneOrRecordMode();
				return true;
			}
			return false;
		}
	}
}
