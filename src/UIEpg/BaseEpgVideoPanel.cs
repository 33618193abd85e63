/*
 * Gives guide panels a once-a-second timer: BaseEpgOnCreate starts it and BaseEpgOnDestroy stops
 * it by clearing the shared flag, which the next tick reads.
 */
using System;
using PriroRel.VideoPanels;
using UIC;
using UIC.AppWindows;
using UIC.UIElemetModels;
using Xamarin.Forms;

namespace PriroRel.UIEpg
{
	/// <summary>A guide panel beside the video; while open it gets OnTimer every second.</summary>
	internal abstract class BaseEpgVideoPanel : BaseVideoPanel, ICreateView
	{
		bool _bTimer;

		protected BaseEpgVideoPanel(AppWindow wnd) : base(wnd)
		{
		}

		public abstract View CreateView(MyBundle state);

		/// <summary>The recorder's tasks changed.</summary>
		protected virtual void UpdateSchedulerList(object sender, EventArgs ar)
		{
		}

		protected virtual void OnTimer(object source, EventArgs e)
		{
		}

		protected void BaseEpgOnCreate(bool bStartTimer)
		{
			_bTimer = bStartTimer;
			if (bStartTimer)
				Device.StartTimer(TimeSpan.FromSeconds(1), () =>
				{
					// After destroy, the pending tick skips OnTimer and returns false, which ends
					// the timer.
					if (_bTimer)
						OnTimer(this, EventArgs.Empty);
					return _bTimer;
				});
		}

		protected void BaseEpgOnDestroy()
		{
			_bTimer = false;
		}
	}
}
