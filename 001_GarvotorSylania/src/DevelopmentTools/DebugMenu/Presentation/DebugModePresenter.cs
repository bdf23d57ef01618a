/*
 * Enables the debug menu in RC and development client environments only. It wires the menu with a
 * repository address, an action that returns to the landing screen, and a reader for the current
 * player id. The view comes from a LazyInit and is set up inside its Get callback. The tutorial
 * option hides the tutorial presenter, when one was supplied, and toggles the debug panel.
 */
using System;
using Garvotor.Sylania.Authentication.Presentation;
using Garvotor.Sylania.DevelopmentTools.DebugMenu.UnityView;
using Garvotor.Sylania.Tutorial.Presentation;
using Garvotor.Sylania.Loader.UnityDelivery;
using Garvotor.Sylania.Shared.Core.Factories;
using Garvotor.Sylania.Shared.Core.Service;
using Functional.Maybe;

namespace Garvotor.Sylania.DevelopmentTools.DebugMenu.Presentation
{
    public class DebugModePresenter
    {
        private const string GITLAB_PROJECT_ADDRESS = "https://git.example/game/client";
        
        private readonly LazyInit<DebugCanvas> debugModeView;
        private readonly LandingPresenter landingPresenter;
        private readonly Maybe<TutorialPresenter> maybeTutorialPresenter;
        private readonly Action hideAllPresenters;

        public DebugModePresenter(LazyInit<DebugCanvas> debugModeView, LandingPresenter landingPresenter,
            Maybe<TutorialPresenter> maybeTutorialPresenter, Action hideAllPresenters)
        {
            this.debugModeView = debugModeView;
            this.landingPresenter = landingPresenter;
            this.maybeTutorialPresenter = maybeTutorialPresenter;
            this.hideAllPresenters = hideAllPresenters;
        }

        public void Present()
        {
            // In any other environment nothing is set up and the view is never requested.
            if (!ShouldEnable()) return;
            
            debugModeView.Get(view =>
            {
                view.DebugMenu.Setup(GITLAB_PROJECT_ADDRESS, NavigateToLanding(), CurrentUserId());
                view.DebugMenu.SetupTutorialOptions(() =>
                {
                    KillTutorialAndHideDebugMenu(view);
                });
            });
        }

        private void KillTutorialAndHideDebugMenu(DebugCanvas view)
        {
            // When the tutorial presenter is Nothing, the hide is skipped; the panel toggles
            // either way.
            maybeTutorialPresenter.Do(presenter => presenter.Hide());
            view.DebugMenu.TogglePanel();
        }

        private static bool ShouldEnable()
        {
            return ClientEnvironment.IsRC() || ClientEnvironment.IsDev();
        }
        
        private static Func<Maybe<long>> CurrentUserId()
        {
            // Passes the GetId method itself, so the id is read each time the menu calls it, not
            // once at setup.
            return InfrastructureFactory.PlayerDetails().GetId;
        }

        private Action NavigateToLanding()
        {
            return () =>
            {
                // Hides every presenter before showing landing, so the landing screen is not
                // hidden by the sweep.
                hideAllPresenters.Invoke();
                landingPresenter.Present();
            };
        }
    }
}
