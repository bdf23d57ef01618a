/*
 * Maps each deeplink outcome to a single screen change through Navigator. Every public virtual
 * entry point delegates to one private method. Each Navigate result is subscribed at once with no
 * handlers, so nothing observes its outcome or its errors. Most targets are GamesPresenter,
 * configured inside a callback; the board is reached through a bundle instead, and the home screen
 * through HomePresenter.
 */
using System;
using Garvotor.Sylania.ClassicMode.UnityDelivery.Views;
using Garvotor.Sylania.GamesScreen.Presentation;
using Garvotor.Sylania.Shared.Presentation.Navigation;
using Garvotor.Sylania.ClassicMode.Core.Actions.Messages;
using Garvotor.Sylania.ClassicMode.Core.Domain;
using Garvotor.Sylania.Home.Presentation;
using Garvotor.Sylania.Inventory.Core.Domain;
using UniRx;

namespace Garvotor.Sylania.Notifications.Presentation
{
    public class DeeplinkingNavigator
    {
        private readonly Navigator navigator;

        /// <summary>
        /// This leaves navigator null, so only a subclass that overrides every public method can
        /// use it.
        /// </summary>
        protected DeeplinkingNavigator()
        {
        }

        public DeeplinkingNavigator(Navigator navigator)
        {
            this.navigator = navigator;
        }

        public virtual void OnInvitationDeeplink(long gameId)
        {
            GoToGamesAndOpenGamePendingApproval(gameId);
        }

        public virtual void OnPlayableGameDeeplink(GameState gameState, Step step)
        {
            GoToBoardInMyTurn(gameState, step);
        }


        public virtual void OnFinishedGameDeeplink(GameSummary gameSummary)
        {
            GoToEndOfGame(gameSummary);
        }

        public virtual void OnOutOfLives(OutOfLivesReferral referral) 
        {
            GoToGamesAndShowOutOfLives(referral);
        }     
        
        public virtual void OnFriendlyTeamDuelInvitation() 
        {
            GoToHome();
        } 

        private void GoToGamesAndOpenGamePendingApproval(long gameId)
        {
            // The games screen is presented first, and then the game waiting for the player's
            // approval is opened by its id.
            navigator.Navigate<GamesPresenter>(presenter =>
            {
                presenter.Present();
                presenter.OnOpenGamePendingMyApproval(gameId);
            }).Subscribe();
        }
        
        private void GoToBoardInMyTurn(GameState gameState, Step step)
        {
            // The board is reached through a bundle built from the game state and step, not
            // through a presenter type.
            navigator.Navigate(UnityBoardView.GetBundleForClassicBoardInMyTurn(gameState, step)).Subscribe();
        }

        private void GoToEndOfGame(GameSummary gameSummary)
        {
            navigator.Navigate<GamesPresenter>(presenter =>
            {
                // PresentFirstEndOfGame takes the place of Present here, so the end-of-game view
                // is what the screen shows.
                presenter.PresentFirstEndOfGame(gameSummary);
            }).Subscribe();
        }

        private void GoToGamesAndShowOutOfLives(OutOfLivesReferral referral)
        {
            navigator.Navigate<GamesPresenter>(presenter =>
            {
                presenter.Present();
                // The screen is presented before the popup, which carries the referral it was
                // given.
                presenter.ShowOutOfLivesPopup(referral);
            }).Subscribe();
        }
        
        private void GoToHome()
        {
            navigator.Navigate<HomePresenter>(presenter =>
            {
                presenter.Present();               
            }).Subscribe();
        }
    }
}
