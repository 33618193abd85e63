/*
 * Checks that side video panels replace one another, that a second call of the same action closes
 * the panel, and how panel modes set the orientation lock and depend on the window's shape. Panels
 * are read from VideoPanelManager and from the content of the OSD parent panel.
 */
using PriroRel.MainForm;
using PriroRel.VideoPanels;
using CPC.Helpers;
using UIC;
using UIC.Actions;
using UIC.AppWindows;
using UIC.Managers;
using Xamarin.Forms;
using Xunit;

namespace PriroRel.Tests
{
	public class SideVideoPanelsTests
	{
		/// <summary>
		/// The view that the layout currently shows for the side video panel, or null when none is
		/// shown.
		/// </summary>
		static View PanelView(App app) => ((PanelsLayoutManagerForms)app.MainWindow.PanelsLayout)._OsdParentPanel.Content;

		[Fact]
		public void ActionsReplaceThePanelAndTheSecondCallLeavesNone()
		{
			App app = Host.Start(1280, 720);
			ActionsManager._m.Execute(EAction.Options);
			Assert.IsType<RightOptionsPanelForms>(app.MainWindow.VideoPanelManager.VideoPanel);
			View options = PanelView(app);
			Assert.Equal(nameof(RightOptionsPanelForms), options.StyleId);

			ActionsManager._m.Execute(EAction.TeleText);
			Assert.IsType<TeletextVideoPanelForms>(app.MainWindow.VideoPanelManager.VideoPanel);
			// The options view is detached once teletext takes its place.
			Assert.Null(options.Parent);
			Assert.Equal(nameof(TeletextVideoPanelForms), PanelView(app).StyleId);

			// Calling TeleText again while it shows toggles it off, which leaves no mode, no panel
			// and no view.
			ActionsManager._m.Execute(EAction.TeleText);
			Assert.Equal(EVideoPanelMode.None, app.MainWindow.VideoPanelManager.VideoPanelMode);
			Assert.Null(app.MainWindow.VideoPanelManager.VideoPanel);
			Assert.Null(PanelView(app));
		}

		[Fact]
		public void EditAndOptionsLockPortraitAndExtWidthPanelNeedsWideLandscape()
		{
			App app = Host.Start(1280, 720);
			VideoPanelManager vpm = app.MainWindow.VideoPanelManager;
			vpm.SetMode(EVideoPanelMode.ChRelationsEdit);
			// Edit and options modes lock the orientation to portrait, and the wide addition panel
			// clears the lock.
			Assert.Equal(ELockOrientation.Portrait, LockOrientation.Mode);
			vpm.SetMode(EVideoPanelMode.Options);
			Assert.Equal(ELockOrientation.Portrait, LockOrientation.Mode);
			vpm.SetMode(EVideoPanelMode.ExtWidthAdditionPanel);
			Assert.Equal(ELockOrientation.None, LockOrientation.Mode);
			Assert.IsType<ExtWidthAdditionPanel>(vpm.VideoPanel);

			Host.Resize(app, 720, 1280);
			vpm.SetMode(EVideoPanelMode.ExtWidthAdditionPanel);
			// In portrait, and at 900×600 in landscape, the wide addition panel is not created.
			Assert.Null(vpm.VideoPanel);
			Host.Resize(app, 900, 600);
			vpm.SetMode(EVideoPanelMode.ExtWidthAdditionPanel);
			Assert.Null(vpm.VideoPanel);
		}
	}
}
