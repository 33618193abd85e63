using UIC.AppWindows;
using UIC.Helpers;
using Xamarin.Forms;

namespace PriroRel.OSD
{
	/// <summary>A panel the OSD manager shows over the video: it builds its view, refreshes it and
	/// takes keys while shown.</summary>
	public abstract class BaseUIPanel
	{
		public AppWindow OwnerAppWindow;

		protected BaseUIPanel(AppWindow o)
		{
			OwnerAppWindow = o;
		}

		public abstract View CreateView();

		public virtual void AfterCreate()
		{
		}

		public virtual void UpdateInformation()
		{
		}

		/// <summary>Runs each second while the panel is shown.</summary>
		public virtual void OnTimer()
		{
			UpdateInformation();
		}

		public virtual void OnDestroy()
		{
		}

		/// <summary>True when the panel took the key.</summary>
		public virtual bool OsdOnKeypress(UICKeyEventArgs args, ref bool ProcessByGui)
		{
			return false;
		}
	}

	/// <summary>A panel at the top of the video.</summary>
	public abstract class BaseUITopPanel : BaseUIPanel
	{
		protected BaseUITopPanel(AppWindow o) : base(o)
		{
		}
	}

	/// <summary>A panel at the bottom of the video.</summary>
	public abstract class BaseUIBottomPanel : BaseUIPanel
	{
		protected BaseUIBottomPanel(AppWindow o) : base(o)
		{
		}
	}
}
