/*
 * Turns home-screen actions into navigation requests: starting classic or streaks mode, opening
 * collections, and resuming a pending classic game at the board or at the question-rating step.
 * The two game-start methods return the navigation observable for the caller to subscribe to. The
 * collection and resume paths subscribe themselves and discard the result. Resuming from a
 * question picks between two screens by a feature flag.
 */
using Garvotor.Sylania.ClassicMode.Core.Actions.Messages;
using Garvotor.Sylania.ClassicMode.Core.Domain;
using Garvotor.Sylania.ClassicMode.Presentation;
using Garvotor.Sylania.ClassicMode.UnityDelivery;
using Garvotor.Sylania.ClassicMode.UnityDelivery.Views;
using Garvotor.Sylania.Questions.Core.Domain;
using Garvotor.Sylania.Shared.Core.Service;
using Garvotor.Sylania.Shared.Infrastructure;
using Garvotor.Sylania.Shared.Presentation.Navigation;
using Garvotor.Sylania.Progress.Core.Domain;
using Garvotor.Sylania.Progress.Presentation.Screen;
using Garvotor.Sylania.StreaksMode.UnityDelivery;
using UniRx;

namespace Garvotor.Sylania.Home.Presentation.Navigation
{
    public class HomeNavigator
    {
        private readonly Navigator navigator;
        private readonly Metrics metrics;
        private readonly FeatureChecker featureChecker;

        /// <summary>
        /// Leaves all three fields null, and every member below dereferences them, so an instance
        /// built this way works only through subclass overrides.
        /// </summary>
        protected HomeNavigator()
        {
        }

        public HomeNavigator(Navigator navigator, Metrics metrics, FeatureChecker featureChecker)
        {
            this.navigator = navigator;
            this.metrics = metrics;
            this.featureChecker = featureChecker;
        }

        public virtual IObservable<Unit> OnClassicGameStart()
        {
            return navigator.Navigate(UnityBoardView.GetBundleForClassicGameStart());
        }

        public virtual IObservable<Unit> OnStreaksModeStart()
        {
            // The metric is recorded as soon as this method is called, even if the returned
            // observable is never subscribed.
            metrics.WelcomeStreaksMode();
            return navigator.Navigate(UnityStreaksModeScreen.GetStreaksMainViewEmptyBundle());
        }

        public virtual void OnShowCollections(UserProgress userProgress)
        {
            // The flag passed on to the collections presenter is false here and true in
            // OnNewCollectionUnlocked; that is the only difference between the two entry points.
            GoToCollections(userProgress, false);
        }

        public virtual void OnNewCollectionUnlocked(UserProgress userProgress)
        {
            GoToCollections(userProgress, true);
        }
        
        public virtual void OnResumePendingGameFromBoard(GameState gameState, Step step)
        {
            GoToBoardInMyTurn(gameState, step);
        }

        public virtual void OnResumePendingGameFromQuestion(Question question, string stepType, long gameId, bool isCorrectAnswer)
        {
            GoToQuestionInRate(question, stepType, gameId, isCorrectAnswer);
        }
        
        private void GoToCollections(UserProgress userProgress, bool stageUnlock)
        {
            navigator.Navigate<CollectionsPresenter>(presenter => presenter.Present(userProgress, stageUnlock)).Subscribe();
        }

        private void GoToBoardInMyTurn(GameState gameState, Step step)
        {
            navigator.Navigate(UnityBoardView.GetBundleForClassicBoardInMyTurn(gameState, step)).Subscribe();
        }
        
        private void GoToQuestionInRate(Question question, string stepType, long gameId, bool isCorrectAnswer)
        {
            // When the flag is on, the newer screen gets a bundle whose constructor takes gameId
            // before stepType, the reverse of the old presenter's order, so check the argument
            // order against each call when editing either branch.
            if (featureChecker.IsClassicModeNewQuestionScreenEnabled())
            {
                var bundle = new ClassicRateQuestionBundle(question, gameId, stepType, isCorrectAnswer);
                navigator.Navigate(bundle).Subscribe();
            }
            else
            {
                navigator.Navigate<OldQuestionPresenter>(presenter => presenter.PresentQuestionRate(question, stepType, gameId, isCorrectAnswer)).Subscribe();
            }
        }
    }
}
