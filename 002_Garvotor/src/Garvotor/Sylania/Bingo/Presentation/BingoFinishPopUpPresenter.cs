/*
 * Connects the finish popup's events to the retry and close actions the game supplies. Opening the
 * won or lost view stores that game's two callbacks and fills in the reward or score. Clicking try
 * again or closing the view first closes the popup, then runs the matching stored callback. Both
 * callbacks start as no-ops, so closing before any view has opened does nothing further.
 */
using System;
using Garvotor.Sylania.Bingo.Core;
using UniRx;

namespace Garvotor.Sylania.Bingo.Presentation
{
    public class BingoFinishPopUpPresenter
    {
        private Action onRetry = () => { };
        private Action onClose = () => { };
        private readonly BingoFinishPopUp bingoFinishPopUp;

        public BingoFinishPopUpPresenter(BingoFinishPopUp bingoFinishPopUp)
        {
            this.bingoFinishPopUp = bingoFinishPopUp;

            bingoFinishPopUp.WonViewOpened += OnWonViewOpened;
            bingoFinishPopUp.LostViewOpened += OnLostViewOpened;
            bingoFinishPopUp.TryAgainClicked += OnTryAgainClicked;
            bingoFinishPopUp.ViewClosed += OnViewClosed;
        }

        private void OnViewClosed()
        {
            bingoFinishPopUp.Close()
                .Do(_ => onClose())
                .Subscribe();
        }

        private void OnTryAgainClicked()
        {
            bingoFinishPopUp.Close()
                .Do(_ => onRetry())
                .Subscribe();
        }

        /// <summary>
        /// Replaces both callbacks, so only the most recent won or lost view decides what retry and
        /// close do.
        /// </summary>
        private void OnWonViewOpened(BingoRewards rewards, Action onRetry, Action onClose)
        {
            this.onRetry = onRetry;
            this.onClose = onClose;
            bingoFinishPopUp.ShowReward(rewards);
        }

        private void OnLostViewOpened(int playerScore, int targetScore, Action onRetry, Action onClose)
        {
            this.onRetry = onRetry;
            this.onClose = onClose;
            bingoFinishPopUp.ShowLost(playerScore, targetScore);
        }
    }
}
