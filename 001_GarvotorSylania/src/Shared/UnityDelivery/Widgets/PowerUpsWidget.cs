/*
 * Describes a widget for three power-ups, bomb, double guess and skip, that raises an event when
 * one is chosen and takes, for each of them, a display state, a lock, an infinite mode, a stock
 * count and a gold cost.
 */
using System;

namespace Garvotor.Sylania.Shared.UnityDelivery.Widgets
{
    public interface PowerUpsWidget
    {
        event Action OnBombPowerUp;
        event Action OnDoubleGuessPowerUp;
        event Action OnSkipPowerUp;

        void Show();

        void SetBombState(PowerUpWidget.State state);
        
        void SetDoubleGuessState(PowerUpWidget.State state);
        
        void SetSkipState(PowerUpWidget.State state);

        void Hide();

        void LockBombFeature();

        void LockDoubleGuessFeature();

        void LockSkipFeature();

        /// <summary>
        /// Sets all three states in one call, in the order bomb, double guess, skip.
        /// </summary>
        void DisablePowerUps(PowerUpWidget.State bomb, PowerUpWidget.State DoubleGuess, PowerUpWidget.State skip);

        void SetInfiniteBombs();
        
        void SetInfiniteDoubleGuess();

        void SetInfiniteSkips();

        void SetBombStock(int stock);
        
        void SetDoubleGuessStock(int stock);
        
        void SetSkipStock(int stock);

        void SetBombGoldCost(int goldCost);

        void SetDoubleGuessGoldCost(int goldCost);

        void SetSkipGoldCost(int goldCost);

    }
}
