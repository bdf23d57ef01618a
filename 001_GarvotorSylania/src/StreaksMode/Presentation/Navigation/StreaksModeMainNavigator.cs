/*
 * Routes between streaks screens through the shared Navigator. Each method builds a screen or
 * popup bundle and subscribes at once, discarding the subscription, so callers can neither wait
 * for nor cancel a move. The question screen choice is made on each call from the feature checker,
 * so a flag change applies to the next navigation. All public methods are virtual.
 */
using Garvotor.Sylania.Home.Presentation;
using Garvotor.Sylania.Shared.Presentation.Navigation;
using Garvotor.Sylania.StreaksMode.Core.Domain;
using Garvotor.Sylania.StreaksMode.Shared;
using Garvotor.Sylania.StreaksMode.UnityDelivery;
using UniRx;

namespace Garvotor.Sylania.StreaksMode.Presentation.Navigation
{
    /// <summary>
    /// Moves between the streaks screens: the main screen with the stages, the question screen
    /// (new or old, as the feature flag says, read on every call), the try again and rules
    /// popups, and back home. Each move starts at once.
    /// </summary>
    public class StreaksModeMainNavigator
    {
        private readonly Navigator navigator;
        private readonly StreaksFeatureCheckerGateway featureChecker;

        /// <summary>
        /// Leaves both fields null, so on such an instance only overridden methods can work; the
        /// base ones would dereference the null navigator.
        /// </summary>
        protected StreaksModeMainNavigator()
        {
        }

        public StreaksModeMainNavigator(Navigator navigator, StreaksFeatureCheckerGateway featureChecker)
        {
            this.navigator = navigator;
            this.featureChecker = featureChecker;
        }

        public virtual void GoBackToHome()
        {
            navigator.Navigate<HomePresenter>(presenter => presenter.Present()).Subscribe();
        }

        public virtual void GoToQuestionScreen(Challenge challenge)
        {
            if (featureChecker.IsNewQuestionScreenEnabled())
            {
                // The new screen is reached by a bundle carrying the challenge, the old one by
                // presenting OldQuestionPresenter with it.
                navigator.Navigate(new StreaksStartChallengeBundle(challenge)).Subscribe();
            }
            else
            {
                navigator.Navigate<OldQuestionPresenter>(presenter => presenter.Present(challenge)).Subscribe();
            }
        }

        /// <summary>
        /// The losing and stage-advance routes differ only in which bundle the streaks screen
        /// builds for the challenge.
        /// </summary>
        public virtual void GoBackToMainAfterLosing(Challenge challenge)
        {
            navigator.Navigate(UnityStreaksModeScreen.GetBundleAfterLosing(challenge)).Subscribe();
        }

        public virtual void GoBackToMainAndAdvanceStage(Challenge challenge)
        {
            navigator.Navigate(UnityStreaksModeScreen.GetBundleWithStageAdvance(challenge)).Subscribe();
        }

        public virtual void OpenTryAgainModal(int achievedStreak, int requiredStreak, Challenge challenge)
        {
            // Opened as a popup over the current screen rather than replacing it.
            navigator.NavigatePopUp(UnityStreaksModeTryAgainModal.GetBundle(achievedStreak, requiredStreak, challenge))
                .Subscribe();
        }

        public virtual void OpenRulesModal()
        {
            navigator.NavigatePopUp(StreaksRulesModal.GetBundle()).Subscribe();
        }
    }
}
