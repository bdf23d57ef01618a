/*
 * Handles the try again modal's events. OnOpen stores the challenge that the later play and close
 * actions navigate with, and shows the minishop. Play checks for a life first; with one, it starts
 * a game behind the loader, closes the modal, then opens the question screen. All pending chains
 * are held in one Disposer that the modal's dispose event clears, which cancels whichever chain is
 * still running.
 */
using System;
using Garvotor.Sylania.Inventory.Core.Domain;
using Garvotor.Sylania.Inventory.Presentation;
using Garvotor.Sylania.Loader.Presentation;
using Garvotor.Sylania.Loader.UnityDelivery;
using Garvotor.Sylania.Minishop.Presentation;
using Garvotor.Sylania.StreaksMode.Core;
using Garvotor.Sylania.StreaksMode.Core.Actions;
using Garvotor.Sylania.StreaksMode.Core.Domain;
using Garvotor.Sylania.StreaksMode.Presentation.Navigation;
using Garvotor.Utilities.Rx;
using UniRx;

namespace Garvotor.Sylania.StreaksMode.Presentation.Modals
{
    /// <summary>
    /// The try again modal of a lost streak: play again starts a new game (a life is needed, else
    /// the out of lives popup opens) and goes to its questions; close goes back to the streaks screen after losing.
    /// </summary>
    public class TryAgainPresenter
    {
        private readonly StreaksModeTryAgainModal modal;
        private readonly StreaksInventoryGateway inventoryGateway;
        private readonly OutOfLivesPresenter outOfLivesPresenter;
        private readonly StartGame startGame;
        private readonly LoaderView loader;
        private readonly StreaksModeMainNavigator navigator;
        private readonly MinishopWidgetPresenter minishopWidgetPresenter;
        private readonly Disposer subscriptions = new Disposer();
        /// <summary>
        /// Set by OnOpen; play or close before any open would navigate with null.
        /// </summary>
        private Challenge challenge;

        public TryAgainPresenter(StreaksModeTryAgainModal modal,
            MinishopWidgetPresenterFactory minishopWidgetPresenterFactory,
            StreaksInventoryGateway inventoryGateway,
            OutOfLivesPresenter outOfLivesPresenter,
            StartGame startGame,
            LoaderView loader,
            StreaksModeMainNavigator navigator)
        {
            this.modal = modal;
            this.inventoryGateway = inventoryGateway;
            this.outOfLivesPresenter = outOfLivesPresenter;
            this.startGame = startGame;
            this.loader = loader;
            this.navigator = navigator;
            // The minishop presenter is built once, for the modal's own minishop widget.
            minishopWidgetPresenter = minishopWidgetPresenterFactory.Create(modal.GetMinishopWidget());

            modal.OnOpen += OnOpen;
            modal.OnPlay += OnPlay;
            modal.OnClose += OnClose;
            // Disposing the modal cancels any start, close or navigation chain that has not
            // finished.
            modal.OnDispose += subscriptions.Dispose;
        }

        private void OnOpen(Challenge theChallenge)
        {
            challenge = theChallenge;
            minishopWidgetPresenter.PresentForStreaksMode();
        }

        private void OnPlay()
        {
            // Without a life, no game is started and the modal stays open under the out of lives
            // popup.
            if (!inventoryGateway.HasEnoughLives())
            {
                outOfLivesPresenter.Present(OutOfLivesReferral.StreaksMode);
                return;
            }

            // Steps run in sequence: the game start with the loader shown, then the modal's close,
            // then navigation. If the start fails, the modal is neither closed nor left.
            subscriptions.Add(startGame.Execute().ShowLoading(loader)
                .SelectMany(_ => modal.Close())
                .Subscribe(_ => navigator.GoToQuestionScreen(challenge)));
        }

        private void OnClose()
        {
            subscriptions.Add(modal.Close().Subscribe(_ => navigator.GoBackToMainAfterLosing(challenge)));
        }
    }
}
