/*
 * Holds a won game's rewards and the try-again and close callbacks for the finish popup. Apply
 * passes them to PrepareForWon, which raises WonViewOpened. The popup applies the bundle in
 * OnEnable, after Show has stored it and activated the object.
 */
using Garvotor.Sylania.Bingo.Core;
using Garvotor.Sylania.Shared.Presentation.Navigation;
using System;

namespace Garvotor.Sylania.Bingo.UnityDelivery
{
    public class BingoRewardBundle : ViewBundle<UnityBingoFinishPopUp>
    {
        private readonly BingoRewards bingoReward;
        private readonly Action onTryAgain;
        private readonly Action onClose;

        public BingoRewardBundle(BingoRewards bingoReward, Action onTryAgain, Action onClose)
        {
            this.bingoReward = bingoReward;
            this.onTryAgain = onTryAgain;
            this.onClose = onClose;
        }

        public void Apply(UnityBingoFinishPopUp presenter)
        {
            presenter.PrepareForWon(bingoReward, onTryAgain, onClose);
        }
    }
}
