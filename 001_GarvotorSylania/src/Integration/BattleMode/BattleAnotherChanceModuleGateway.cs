/*
 * Adapts the shared another chance parts to battle mode. The use counter calls go directly to the
 * uses repository, and the popup calls go to the gold another chance presenter. The presenter's
 * result is narrowed to the battle module's own two-valued result, so battle code needs no another
 * chance types.
 */
using System;
using Garvotor.Sylania.AnotherChance.Core.Domain;
using Garvotor.Sylania.AnotherChance.Presentation;
using Garvotor.Sylania.BattleMode.Shared;
using Garvotor.Sylania.Shared.Core;
using UniRx;
using static Garvotor.Sylania.Shared.Infrastructure.Metrics;

namespace Garvotor.Sylania.Integration.BattleMode
{
    /// <summary>
    /// Another chance in battles: the gold uses are counted in the shared repository and the offer
    /// is the gold another chance popup.
    /// </summary>
    public class BattleAnotherChanceModuleGateway : BattleAnotherChanceGateway
    {
        private readonly AnotherChanceUsesRepository usesRepository;
        private readonly GoldAnotherChancePresenter goldAnotherChancePresenter;

        public BattleAnotherChanceModuleGateway(AnotherChanceUsesRepository usesRepository,
            GoldAnotherChancePresenter goldAnotherChancePresenter)
        {
            this.usesRepository = usesRepository;
            this.goldAnotherChancePresenter = goldAnotherChancePresenter;
        }

        public void Reset()
        {
            usesRepository.Reset();
        }

        public int Get()
        {
            return usesRepository.Get();
        }

        public void Use()
        {
            usesRepository.Use();
        }

        public bool IsGoldAnotherChanceShowing()
        {
            return goldAnotherChancePresenter.IsShowing();
        }

        /// <summary>
        /// Any result other than Used becomes Dismissed. The life is shown unless showLife is
        /// passed as false. tryToUseAnotherChance takes an int and returns whether the use went
        /// through, in the same way TryToPay does in the classic adapter. The presenter calls
        /// onTryingToBuyWithoutCurrency when the player has too little gold.
        /// </summary>
        public IObservable<BattleAnotherChanceResult> ShowGoldAnotherChancePopup(Placement placement,
            Func<int, bool> tryToUseAnotherChance, Action onTryingToBuyWithoutCurrency, bool showLife = true)
        {
            return goldAnotherChancePresenter
                .Present(placement, tryToUseAnotherChance, onTryingToBuyWithoutCurrency, showLife)
                .Select(result => result == Result.Used
                    ? BattleAnotherChanceResult.Used
                    : BattleAnotherChanceResult.Dismissed);
        }

        public void HideGoldAnotherChancePopup()
        {
            goldAnotherChancePresenter.Hide();
        }
    }
}
