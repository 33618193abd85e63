using System;
using CPC.Engines;
using PriroRel.MainForm;
using PriroRel.OSD;
using UIC.Actions;
using UIC.Actions.Items;
using UIC.AppWindows;
using UIC.Helpers;
using Xamarin.Forms;

namespace UIC.OSD
{
	/// <summary>The OSD panels over the video: the top toolbar and one bottom panel (volume, zoom),
	/// opened by their actions and closed together.</summary>
	public partial class OSDManager
	{
		public AppWindow OwnerAppWindow;
		public BaseUIPanel TopPanel { get; private set; }
		public BaseUIPanel BottomPanel { get; private set; }
		bool _bTimer;

		/// <summary>Binds the manager to its window and registers the actions that open the panels.</summary>
		public void InitPanels(AppWindow wnd)
		{
			OwnerAppWindow = wnd;
			ActionsManager._m.Register(EAction.CallVolumeInc, () => { ShowBottomPanel<OSDVolume>(); Audio.SetVolume(Audio.Volume + Audio.VolumeStep); });
			ActionsManager._m.Register(EAction.CallVolumeDec, () => { ShowBottomPanel<OSDVolume>(); Audio.SetVolume(Audio.Volume - Audio.VolumeStep); });
			ActionsManager._m.Register(EAction.OSD_Volume_Mute, () => { ShowBottomPanel<OSDVolume>(); Audio.SetMute(!Audio.Mute); });
			ActionsManager._m.Register(EAction.ZoomInc, () => StepZoom(ZoomIn.ZoomStep));
			ActionsManager._m.Register(EAction.ZoomDec, () => StepZoom(-ZoomIn.ZoomStep));
		}

		void StepZoom(int step)
		{
			ShowBottomPanel<OSDZoom>();
			ZoomIn.SetZoom(ZoomIn.GetZoom() + step);
			BottomPanel.UpdateInformation();
		}

		/// <summary>Shows the bottom panel of the type, in place of another one, with the toolbar over it.</summary>
		public void ShowBottomPanel<T>() where T : BaseUIBottomPanel
		{
			if (BottomPanel is T)
				return;
			if (TopPanel == null)
				TopPanel = Show(new OSDToolbar(OwnerAppWindow));
			Close(BottomPanel);
			BottomPanel = Show((T)Activator.CreateInstance(typeof(T), OwnerAppWindow));
			CurrentView = _Views[1];
		}

		View[] _Views = new View[2];

		BaseUIPanel Show(BaseUIPanel p)
		{
			bool top = p is BaseUITopPanel;
			View v = p.CreateView();
			v.VerticalOptions = top ? LayoutOptions.Start : LayoutOptions.End;
			PanelsLayoutManagerForms l = (PanelsLayoutManagerForms)OwnerAppWindow.PanelsLayout;
			FrameworkConverter.FrameworkConverter.GridAdd(l.RootLayout, v, l._LeftMenuAndOsdLayoutManager.VideoColumn, l._LeftMenuAndOsdLayoutManager.VideoRow);
			_Views[top ? 0 : 1] = v;
			p.AfterCreate();
			if (!_bTimer)
			{
				_bTimer = true;
				Device.StartTimer(TimeSpan.FromSeconds(1), OnTimer);
			}
			return p;
		}

		bool OnTimer()
		{
			_bTimer = TopPanel != null || BottomPanel != null;
			TopPanel?.OnTimer();
			BottomPanel?.OnTimer();
			return _bTimer;
		}

		void Close(BaseUIPanel p)
		{
			if (p == null)
				return;
			int i = p is BaseUITopPanel ? 0 : 1;
			p.OnDestroy();
			((PanelsLayoutManagerForms)OwnerAppWindow.PanelsLayout).RootLayout.Children.Remove(_Views[i]);
			_Views[i] = null;
		}

		/// <summary>Closes the bottom panel and the toolbar.</summary>
		public void IOSDPanelOwner_Close()
		{
			Close(BottomPanel);
			Close(TopPanel);
			BottomPanel = TopPanel = null;
			CurrentView = null;
		}

		/// <summary>True when the shown OSD panel took the key: the bottom panel takes it first,
		/// then the toolbar.</summary>
		public bool OnKeypress(UICKeyEventArgs args, ref bool processByGui)
		{
			if (BottomPanel != null && BottomPanel.OsdOnKeypress(args, ref processByGui))
				return true;
			return TopPanel != null && TopPanel.OsdOnKeypress(args, ref processByGui);
		}
	}
}
