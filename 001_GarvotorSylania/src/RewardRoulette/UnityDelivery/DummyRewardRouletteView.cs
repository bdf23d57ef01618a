using System;
using System.Collections.Generic;
using Garvotor.Sylania.RewardRoulette.Core.Domain;
using Garvotor.Sylania.Shared.UnityDelivery;
using UniRx;

namespace Garvotor.Sylania.RewardRoulette.UnityDelivery
{
    /// <summary>
    /// No-op view; FinishSpinning completes at once so the presenter flow still reaches the popup.
    /// </summary>
    public class DummyRewardRouletteView : RewardRouletteView
    {
        /// <summary>
        /// These events are never raised, so Spin and Cancel never come from this view.
        /// </summary>
        public event Action OnSpin;
        public event Action OnCancel;

        public void Setup(SoundPlayer soundPlayer)
        {
            // Using dummy view, just do nothing
        }

        public void Show(IEnumerable<Reward> rewards, bool isVideo)
        {
            // Using dummy view, just do nothing
        }

        public void Hide()
        {
            // Using dummy view, just do nothing
        }

        public void StartSpinning()
        {
            // Using dummy view, just do nothing
        }

        public IObservable<Unit> FinishSpinning(int rewardSlot)
        {
            // Using dummy view, just do nothing
            return Observable.ReturnUnit();
        }
    }
}
