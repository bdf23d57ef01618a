/*
 * Holds the data for a lost game: the player's score, the target score, and the try-again and
 * close callbacks. Apply forwards all four unchanged to PrepareForLost, which raises
 * LostViewOpened. The popup applies the bundle from OnEnable after Show has activated it.
 */
using Garvotor.Sylania.Bingo.Core;
using Garvotor.Sylania.Shared.Presentation.Navigation;
using System;

namespace Garvotor.Sylania.Bingo.UnityDelivery
{
    public class BingoLostBundle : ViewBundle<UnityBingoFinishPopUp>
    {
        private readonly int playerScore;
        private readonly int targetScore;
        private readonly Action onTryAgain;
        private readonly Action onClose;

        public BingoLostBundle(int playerScore, int targetScore, Action onTryAgain, Action onClose)
        {
            this.playerScore = playerScore;
            this.targetScore = targetScore;
            this.onTryAgain = onTryAgain;
            this.onClose = onClose;
        }

        public void Apply(UnityBingoFinishPopUp presenter)
        {
            presenter.PrepareForLost(playerScore, targetScore, onTryAgain, onClose);
        }
    }
}
