// Stand-in for the platform's native video surface and its renderer: the player draws the picture
// into a rectangle that the layout API sets; here the picture is a plain box at that rectangle, so the
// element tree shows where the video is drawn.
using System;
using BaseEngine;
using PriroRel.FtvAppWindows;
using Xamarin.Forms;

namespace PriroRel.MyViews
{
	/// <summary>A view the player draws its video on.</summary>
	public interface INativeSurfaceView
	{
		void SetAfterCreateSurface(EventHandler h);
		void SetGraphID(GraphID id);
		void SetAppWindowForms(AppWindowForms wnd);
		IMyLayoutInterface GetAPI();
		void SoftRecreate();
		MySurfaceWrapper ResendOfSurface();
		void DestoryOldSurface(bool soft);
		void UpdatePipstate(bool fullscreen);
		void SetChaningParentMode(bool changing);
	}

	public class NativeSurfaceView : AbsoluteLayout, INativeSurfaceView, IMyLayoutInterface
	{
		BoxView _Picture = new BoxView { StyleId = "picture", Color = Color.FromRgb(0x30, 0x30, 0x30), InputTransparent = true };
		EventHandler _AfterCreate;
		bool _Created;
		IMySurfaceEvents _Receiver;
		GraphID _GraphID;
		AppWindowForms _Wnd;

		public NativeSurfaceView()
		{
			StyleId = "surface";
			IsClippedToBounds = true;
			Children.Add(_Picture, new Rectangle(0, 0, 0, 0));
		}

		public void SetAfterCreateSurface(EventHandler h)
		{
			_AfterCreate = h;
		}

		/// <summary>The native surface exists once the view has its first size.</summary>
		protected override void OnSizeAllocated(double width, double height)
		{
			base.OnSizeAllocated(width, height);
			if (!_Created && width > 0 && height > 0)
			{
				_Created = true;
				_AfterCreate?.Invoke(this, EventArgs.Empty);
			}
		}

		public void SetGraphID(GraphID id) { _GraphID = id; }
		public void SetAppWindowForms(AppWindowForms wnd) { _Wnd = wnd; }
		public IMyLayoutInterface GetAPI() { return this; }

		public void SoftRecreate()
		{
			_Created = false;
			if (Width > 0 && Height > 0)
				CPC.PlatformDepended.Sync.UIRunAsync(() => OnSizeAllocated(Width, Height));
		}

		public MySurfaceWrapper ResendOfSurface()
		{
			return new MySurfaceWrapper { Surface = this };
		}

		public void DestoryOldSurface(bool soft)
		{
			_Receiver?.ISourceEvents_Destroy();
			_Receiver = null;
		}

		public void UpdatePipstate(bool fullscreen) { }
		public void SetChaningParentMode(bool changing) { }

		public IMySurfaceEvents GetMySurfaceEventsReceiver() { return _Receiver; }
		public void SetMySurfaceEventsReceiver(IMySurfaceEvents receiver) { _Receiver = receiver; }
		public virtual EVideoPanelOfPlayerType GetSurfaceType() { return EVideoPanelOfPlayerType.Default; }
		public void BeforeDestroy() { }

		/// <summary>Draws the picture at the rectangle, given in pixels of the surface.</summary>
		public void MyLayout2(MyLayoutInterfaceLayoutParams l)
		{
			SetLayoutBounds(_Picture, new Rectangle(UIC.DisplayState.PixelsToDip(l.LeftPx), UIC.DisplayState.PixelsToDip(l.TopPx),
				UIC.DisplayState.PixelsToDip(l.WidthPx), UIC.DisplayState.PixelsToDip(l.HeightPx)));
		}
	}
}
