using System;
using System.Collections.Generic;
using Garvotor.Sylania.RewardRoulette.Core.Domain;
using Garvotor.Sylania.Shared.UnityDelivery;
using UniRx;

namespace Garvotor.Sylania.RewardRoulette
{
    /// <summary>
    /// The reward roulette screen: shows the wheel's rewards, spins, and lands on a slot.
    /// </summary>
    public interface RewardRouletteView
    {
        event Action OnSpin;
        event Action OnCancel;
        void Setup(SoundPlayer soundPlayer);
        void Show(IEnumerable<Reward> rewards, bool isVideo);
        void Hide();
        void StartSpinning();
        IObservable<Unit> FinishSpinning(int rewardSlot);
    }
}
