/*
 * Opens the bingo screens and popups through a shared navigator and a bingo-specific gateway. The
 * card screen is entered for three cases: a new game shown behind the loader, a resume after a
 * correct answer and a resume after an incorrect one. Each case sends its own bundle. Questions
 * and exit go through the gateway. The popup methods for finish, rules and resign subscribe to
 * their navigation themselves. The screen methods and ShowFlyingMessage return their observable to
 * the caller instead.
 */
using Garvotor.Sylania.Bingo.Core;
using Garvotor.Sylania.Bingo.Shared;
using Garvotor.Sylania.Bingo.UnityDelivery;
using Garvotor.Sylania.Loader.Presentation;
using Garvotor.Sylania.Loader.UnityDelivery;
using Garvotor.Sylania.Shared.Presentation.Navigation;
using UnityEngine;
using UniRx;

namespace Garvotor.Sylania.Bingo.Presentation.Navigators
{
    public class BingoNavigator
    {
        private readonly Navigator baseNavigator;
        private readonly BingoNavigatorGateway navigatorGateway;
        private readonly LoaderView willyLoader;

        /// <summary>
        /// Lets a subclass override the virtual members without supplying dependencies. In that
        /// case all three fields stay null.
        /// </summary>
        protected BingoNavigator()
        {
        }

        public BingoNavigator(Navigator baseNavigator, BingoNavigatorGateway navigatorGateway, LoaderView willyLoader)
        {
            this.baseNavigator = baseNavigator;
            this.navigatorGateway = navigatorGateway;
            this.willyLoader = willyLoader;
        }

        public virtual IObservable<Unit> NavigateToNewGame()
        {
            // The card navigation is passed to Loader.ShowLoading as the continuation of a source
            // that emits once, with the loader view to display.
            return Loader.Presentation.Loader.ShowLoading(Observable.ReturnUnit(), willyLoader, _ => baseNavigator.Navigate<UnityBingoCardView>(new BingoNewGameBundle()));
        }

        public virtual IObservable<Unit> ResumeAfterCorrectAnswer()
        {
            return baseNavigator.Navigate<UnityBingoCardView>(new BingoResumeAfterCorrectBundle());
        }

        public virtual IObservable<Unit> ResumeAfterIncorrectAnswer()
        {
            return baseNavigator.Navigate<UnityBingoCardView>(new BingoResumeAfterIncorrectBundle());
        }

        public virtual void NavigateToQuestion(BingoCategory category)
        {
            navigatorGateway.PresentQuestionOf(category);
        }

        public virtual IObservable<Unit> ExitBingo(bool won)
        {
            return navigatorGateway.Exit(won);
        }

        /// <summary>
        /// Subscribes here, so the caller cannot wait for the popup. The reward and both callbacks
        /// travel inside the bundle to the popup.
        /// </summary>
        public void ShowFinishBingoForWon(BingoRewards reward, System.Action onRetry, System.Action onClose)
        {
            baseNavigator.NavigatePopUp<UnityBingoFinishPopUp>
                (UnityBingoFinishPopUp.GetBundleForBingoWon(reward, onRetry, onClose))
                .Subscribe();
        }

        public void ShowFinishBingoForLost(int playerScore, int targetScore, System.Action onRetry, System.Action onClose)
        {
            baseNavigator.NavigatePopUp<UnityBingoFinishPopUp>
                (UnityBingoFinishPopUp.GetBundleForBingoLost(playerScore, targetScore, onRetry, onClose))
                .Subscribe();
        }

        public void ShowRulesPopup()
        {
            baseNavigator.NavigatePopUp<UnityBingoRulesPopup>(new BingoRulesViewBundle()).Subscribe();
        }

        /// <summary>
        /// The resign callback is carried in the popup bundle for the modal to invoke.
        /// </summary>
        public void NavigateToResignPopup(System.Action onGameResigned)
        {
            baseNavigator.NavigatePopUp<UnityBingoResignModal>(new BingoResignViewBundle(onGameResigned)).Subscribe();
        }

        public IObservable<Unit> ShowFlyingMessage(Vector3 position, int score)
        {
            // Returned unsubscribed, so the caller decides when the message appears and can chain
            // on its completion.
            return baseNavigator.NavigatePopUp<UnityBingoFlyingMessage>(new BingoFlyingMessageBundle(position, score));
        }
    }
}
