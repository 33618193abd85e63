/*
 * Replaces the panel shown in the OSD parent area of the Forms layout when the video panel mode
 * changes. CreateAndSetPanel brackets the whole swap in BatchBegin and BatchCommit. It tears down
 * the old panel, locks orientation for editing and options modes, builds the panel class for the
 * requested mode and gives it the saved instance state once. It needs the window's PanelsLayout to
 * be a PanelsLayoutManagerForms.
 */
using CPC.Helpers;
using PriroRel.ChannelsRelations;
using PriroRel.MainForm;
using PriroRel.MyViews;
using PriroRel.UIEpg;
using PriroRel.UIScheduler;
using PriroRel.VideoPanels;
using UIC;
using UIC.AppWindows;
using UIC.Managers;
using UIC.UIManager;

namespace PriroRel.MainForm
{
    class VideoPanelManagerForms : VideoPanelManager
    {
        public VideoPanelManagerForms(AppWindow wnd)
            : base(wnd)
        {
        }

        protected override void CreateAndSetPanel(EVideoPanelMode mode, MenuPanelInitParams imps)
        {
            GradientStackLayout2 parentPanel = ((PanelsLayoutManagerForms)OwnerAppWindow.PanelsLayout)._OsdParentPanel;

            // Batching groups the clear and the new content into one update of the parent panel.
            parentPanel.BatchBegin();

            if (_VideoPanel != null)
            {
                // Teardown order: the old panel is told before its views are cleared and again
                // after, so it can act on both sides of the removal.
                _VideoPanel.OnBeforeDestroyView();
                parentPanel.ClearChilds();
                _VideoPanel.OnAfterDestoryView();
            }

            ELockOrientation orientationLock = ELockOrientation.None;
            // VideoPanelMode already holds the new mode; editing and options panels lock to
            // portrait.
            switch (VideoPanelMode)
            {
                case EVideoPanelMode.ChRelationsEdit:
                case EVideoPanelMode.SchTaskEdit:
                case EVideoPanelMode.Options:
                    {
                        orientationLock = ELockOrientation.Portrait;
                        break;
                    }
            }

            // Any mode not listed above sets the lock back to None, releasing a lock set by an
            // earlier panel.
            LockOrientation.SetMode(orientationLock);


            BaseVideoPanel newVideoPanel = null;
            switch (mode)
            {
                case EVideoPanelMode.TeleText:
                    {
                        newVideoPanel = new TeletextVideoPanelForms(OwnerAppWindow);
                        break;
                    }
                case EVideoPanelMode.Epg:
                    {
                        newVideoPanel = new EpgListPanel(OwnerAppWindow);
                        break;
                    }
                case EVideoPanelMode.ChRelations:
                    {
                        newVideoPanel = new ChannelsRelationsPanel(OwnerAppWindow, imps);
                        break;
                    }
                case EVideoPanelMode.SchTaskList:
                    {
                        newVideoPanel = new SchedulerTaskListPanel(OwnerAppWindow);
                        break;
                    }
                case EVideoPanelMode.RadioListPanel:
                    {
                        // Both radio modes use the same RadioContentPanel class.
                        newVideoPanel = new RadioContentPanel(OwnerAppWindow);
                        break;
                    }

                case EVideoPanelMode.RadioMiniPanel:
                    {
                        newVideoPanel = new RadioContentPanel(OwnerAppWindow);
                        break;
                    }

                case EVideoPanelMode.TVMiniPanel:
                    {
                        newVideoPanel = new TvContentPanel(OwnerAppWindow);
                        break;
                    }

                case EVideoPanelMode.Options:
                    {
                        newVideoPanel = new RightOptionsPanelForms(OwnerAppWindow, ELeftPanelMode.FirstLevel, new MenuPanelInitParams());
                        break;
                    }

                case EVideoPanelMode.ExtWidthAdditionPanel:
                    {
                        // The extra panel is built only when the display allows an extended-width
                        // panel and is in landscape; otherwise no panel is shown.
                        newVideoPanel = OwnerAppWindow.DisplayState.bIsPossibleForExtWidthPanel && !OwnerAppWindow.DisplayState.IsPortrait ? new ExtWidthAdditionPanel(OwnerAppWindow) : null;
                        break;
                    }

                case EVideoPanelMode.None:
                case EVideoPanelMode.PopUp:
                    {
                        // Any mode without a case here also leaves newVideoPanel null, so the
                        // parent panel stays empty after the clear.
                        newVideoPanel = null;
                        break;
                    }

            }

            _VideoPanel = newVideoPanel;

            if (newVideoPanel != null)
            {
                // The panel's view is built from _InstanceState, which is cleared below so saved
                // state is applied to a single panel only.
                parentPanel.Content = ((ICreateView)_VideoPanel).CreateView(_InstanceState);
                _VideoPanel.AfterCreatePanel();
            }

            parentPanel.BatchCommit();

            _InstanceState = null;


        }
    }
}
