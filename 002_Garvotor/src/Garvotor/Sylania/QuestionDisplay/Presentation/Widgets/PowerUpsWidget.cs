/*
 * View contract for the four question power-ups: bomb, double guess, extra time and skip. Each one
 * has a use event, a PowerUpButton.State setter, a lock call, an infinite setter, a stock count
 * and a gold cost. DisablePowerUps and ShowNotEnoughGold take no power-up argument.
 */
using System;
using Garvotor.Sylania.QuestionDisplay.UnityDelivery.Widgets.Components;

namespace Garvotor.Sylania.QuestionDisplay.Presentation.Widgets
{
    public interface PowerUpsWidget
    {
        event Action OnShow;
        event Action OnHide;
        event Action OnBombPowerUp;
        event Action OnDoubleGuessPowerUp;
        event Action OnExtraTime;
        event Action OnSkipPowerUp;

        void SetBombState(PowerUpButton.State state);
        void SetDoubleGuessState(PowerUpButton.State state);
        void SetExtraTimeState(PowerUpButton.State state);
        void SetSkipState(PowerUpButton.State state);

        void LockBombFeature();
        void LockDoubleGuessFeature();
        void LockExtraTimeFeature();
        void LockSkipFeature();

        void DisablePowerUps();
        /// <summary>
        /// The infinite setters take no count, while the stock setters below take an int.
        /// </summary>
        void SetInfiniteBombs();
        void SetInfiniteDoubleGuess();
        void SetInfiniteExtraTime();
        void SetInfiniteSkips();
        void SetBombStock(int stock);
        void SetDoubleGuessStock(int stock);
        void SetExtraTimeStock(int stock);
        void SetSkipStock(int stock);

        /// <summary>
        /// Costs are plain ints, the same type that PowerUpsGateway.GetGoldCost returns for each
        /// PowerUp.
        /// </summary>
        void SetBombGoldCost(int goldCost);
        void SetDoubleGuessGoldCost(int goldCost);
        void SetExtraTimeGoldCost(int goldCost);
        void SetSkipGoldCost(int goldCost);
        void ShowNotEnoughGold();
    }
}
