using PriroRel.MainForm;
using UIC.Actions;
using UIC.Actions.Items;
using UIC.AppWindows;
using UIC.OSD;
using Xamarin.Forms;

namespace PriroRel.FtvAppWindows
{
	/// <summary>The main window in Xamarin.Forms: a page holding the panels' root layout.</summary>
	public partial class AppWindowForms : AppWindow
	{
		/// <summary>The page reports its size to the window before laying out its content.</summary>
		public class WindowPage : ContentPage
		{
			AppWindowForms _Owner;
			Size _ReportedSize;

			public WindowPage(AppWindowForms owner)
			{
				_Owner = owner;
			}

			protected override void OnSizeAllocated(double width, double height)
			{
				// The window's own resizing changes the children, which lays the page out again at the same size.
				if (_ReportedSize != new Size(width, height))
				{
					_ReportedSize = new Size(width, height);
					_Owner.OnWindowSize(width, height);
				}
				base.OnSizeAllocated(width, height);
			}
		}

		/// <summary>Moves the input focus between the window's views.</summary>
		public class FocusManagerForms
		{
			public View Focused { get; private set; }

			public void DoRequestFocus(View v)
			{
				Focused = v;
				v.Focus();
			}
		}

		public WindowPage AppWindowContentPage;
		public FocusManagerForms FocusManager = new FocusManagerForms();

		public AppWindowForms()
		{
			AppWindowContentPage = new WindowPage(this);
			MainWindow = this;
			OSD = new OSDManager();
			PanelsLayoutManagerForms layout = new PanelsLayoutManagerForms(this);
			PanelsLayout = layout;
			OSD.InitPanels(this);
			AppWindowContentPage.Content = layout.RootLayout;
			VideoPanelManager = new VideoPanelManagerForms(this);
			new PriroRel.PlaybackUI.TvPlaybackPanel(this).Create(BaseEngine.GraphID.Current(), 0);
			CPC.Engines.CurrentChannelStore.OnUpdateCurrentChannelFields += ch => CPC.PlatformDepended.Sync.UIRunAsync(OnSetChannel);
			ActionsManager._m.Register(EAction.SwitchToGuide, () => SwitchToGuide.ShowGuide(false));
			ActionsManager._m.Register(EAction.Options, () => VideoPanelManager.ToggleMode(EVideoPanelMode.Options));
			ActionsManager._m.Register(EAction.TeleText, () => VideoPanelManager.ToggleMode(EVideoPanelMode.TeleText));
		}
	}
}
