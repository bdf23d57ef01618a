/*
 * Battle another-chance handling: an int counter read by Get and changed by Use and Reset, plus a
 * gold popup that can be shown, queried and hidden.
 */
using static Garvotor.Sylania.Shared.Infrastructure.Metrics;
using System;
using UniRx;

namespace Garvotor.Sylania.BattleMode.Shared
{
    public interface BattleAnotherChanceGateway
    {
        void Reset();
        int Get();
        void Use();

        bool IsGoldAnotherChanceShowing();

        /// <summary>
        /// The caller supplies tryToUseAnotherChance, which takes an int and answers with a bool,
        /// and the onTryingToBuyWithoutCurrency callback. The popup emits Used or Dismissed.
        /// showLife defaults to true.
        /// </summary>
        IObservable<BattleAnotherChanceResult> ShowGoldAnotherChancePopup(
            Placement placement, Func<int, bool> tryToUseAnotherChance, Action onTryingToBuyWithoutCurrency, bool showLife = true);

        void HideGoldAnotherChancePopup();
    }

    public enum BattleAnotherChanceResult
    {
        Used,
        Dismissed
    }
}
