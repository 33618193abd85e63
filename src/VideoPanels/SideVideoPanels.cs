using PriroRel.VideoPanels;
using UIC;
using UIC.AppWindows;
using UIC.UIElemetModels;
using Xamarin.Forms;

// The side panels whose screens are not in this code: each has only what the manager and the base call,
// and a plain view named after it.
namespace PriroRel.VideoPanels
{
	public class TeletextVideoPanelForms : BaseVideoPanel, ICreateView
	{
		public TeletextVideoPanelForms(AppWindow wnd) : base(wnd)
		{
		}

		public View CreateView(MyBundle state) => new ContentView { StyleId = nameof(TeletextVideoPanelForms) };
	}

	public class TvContentPanel : BaseVideoPanel, ICreateView
	{
		public TvContentPanel(AppWindow wnd) : base(wnd)
		{
		}

		public View CreateView(MyBundle state) => new ContentView { StyleId = nameof(TvContentPanel) };
	}

	public class ExtWidthAdditionPanel : BaseVideoPanel, ICreateView
	{
		public ExtWidthAdditionPanel(AppWindow wnd) : base(wnd)
		{
		}

		public View CreateView(MyBundle state) => new ContentView { StyleId = nameof(ExtWidthAdditionPanel) };
	}

	public partial class RadioContentPanel : ICreateView
	{
		public View CreateView(MyBundle state) => new ContentView { StyleId = nameof(RadioContentPanel) };
	}
}

namespace PriroRel.MainForm
{
	/// <summary>The options page beside the video.</summary>
	public partial class RightOptionsPanelForms : BaseVideoPanel, ICreateView
	{
		public RightOptionsPanelForms(AppWindow wnd, ELeftPanelMode mode, MenuPanelInitParams imps) : base(wnd)
		{
		}

		public View CreateView(MyBundle state) => new ContentView { StyleId = nameof(RightOptionsPanelForms) };
	}
}

namespace PriroRel.ChannelsRelations
{
	public class ChannelsRelationsPanel : BaseVideoPanel, ICreateView
	{
		public ChannelsRelationsPanel(AppWindow wnd, MenuPanelInitParams imps) : base(wnd)
		{
		}

		public View CreateView(MyBundle state) => new ContentView { StyleId = nameof(ChannelsRelationsPanel) };
	}
}

namespace PriroRel.UIScheduler
{
	public class SchedulerTaskListPanel : BaseVideoPanel, ICreateView
	{
		public SchedulerTaskListPanel(AppWindow wnd) : base(wnd)
		{
		}

		public View CreateView(MyBundle state) => new ContentView { StyleId = nameof(SchedulerTaskListPanel) };
	}
}
