/*
 * Presents the bomb, double guess and skip power-ups on a widget and re-raises the widget's clicks
 * as its own events. Present and Refresh fill each slot with its gold cost, its state, and its
 * lock, stock and infinite flags from the inventory gateway, then show the view. Present marks
 * every slot Active, while Refresh takes each state from a dictionary of in-game availability.
 * Listeners are attached again on every Present or Refresh and removed on Hide, so a hidden widget
 * raises no presenter events.
 */
using System;
using System.Collections.Generic;
using Garvotor.Sylania.Inventory.Core.Domain;
using Garvotor.Sylania.PowerUps;
using Garvotor.Sylania.PowerUps.Shared;
using Garvotor.Sylania.Shared.Core;
using Garvotor.Sylania.Shared.UnityDelivery.Widgets;

namespace Garvotor.Sylania.Shared.UnityDelivery.Widgets
{
    public class PowerUpsWidgetPresenter
    {
        private readonly PowerUpsWidget view;
        private readonly PowerUpService powerUpService;
        /// <summary>
        /// Holds the gateway's Get method, so the current lock, stock and infinite state of a
        /// power-up is read at each call.
        /// </summary>
        private readonly Func<PowerUp, CurrencyPowerUp> getCurrencyPowerUp;
        private readonly CurrencyPowerUpInventoryGateway currencyPowerUpInventoryGateway;

        public virtual event Action OnBombPowerUp = delegate { };
        public virtual event Action OnDoubleGuessPowerUp = delegate { };
        public virtual event Action OnSkipPowerUp = delegate { };

        protected PowerUpsWidgetPresenter()
        {
        }
        
        public PowerUpsWidgetPresenter(CurrencyPowerUpInventoryGateway getCurrencyPowerUp, PowerUpsWidget view,
            PowerUpService powerUpService)
        {
            // Only the Get method of the gateway is kept; the gateway object is not stored.
            this.getCurrencyPowerUp = getCurrencyPowerUp.Get;
            this.view = view;
            this.powerUpService = powerUpService;
        }

        public virtual void Present()
        {
            // AddListeners first removes the same handlers, so repeated Present or Refresh calls
            // never add them twice.
            AddListeners();
            PrepareBomb();
            PrepareDoubleGuess();
            PrepareSkip();
            view.Show();
        }

        public virtual void Refresh(Dictionary<PowerUp, bool> powerUps)
        {
            // The dictionary must contain Bomb, DoubleGuess and Skip; a missing key throws
            // KeyNotFoundException.
            AddListeners();
            PrepareBomb(GetPowerUpStateInGame(PowerUp.Bomb, powerUps));
            PrepareDoubleGuess(GetPowerUpStateInGame(PowerUp.DoubleGuess, powerUps));
            PrepareSkip(GetPowerUpStateInGame(PowerUp.Skip, powerUps));
            view.Show();
        }

        private static PowerUpWidget.State GetPowerUpStateInGame(PowerUp powerUp, Dictionary<PowerUp, bool> powerUps)
        {
            PowerUpWidget.State state;
            // true gives Active and false gives Inactive.
            state = powerUps[powerUp] ? 
                PowerUpWidget.State.Active : 
                PowerUpWidget.State.Inactive;
            return state;
        }
        
        /// <summary>
        /// The cost and state are always set. The lock, stock and infinite checks are independent,
        /// so one power-up may be locked and show stock in the same call; the skip and double guess
        /// versions follow the same steps.
        /// </summary>
        private void PrepareBomb(PowerUpWidget.State state = PowerUpWidget.State.Active)
        {
            int bombCost = powerUpService.GetCost(PowerUp.Bomb, Currency.Gold);
            view.SetBombGoldCost(bombCost);
            view.SetBombState(state);
            CurrencyPowerUp bombPowerUp = getCurrencyPowerUp(PowerUp.Bomb);
            // The view is told only to lock here; this method never unlocks it.
            if (bombPowerUp.Locked)
            {
                view.LockBombFeature();
            }

            // Stock is written to the view only when HasStock is true.
            if (bombPowerUp.HasStock())
            {
                view.SetBombStock(bombPowerUp.Stock);
            }

            if (bombPowerUp.Infinite)
            {
                view.SetInfiniteBombs();    
            }
        }

        private void PrepareDoubleGuess(PowerUpWidget.State state = PowerUpWidget.State.Active)
        {
            int doubleGuessCost = powerUpService.GetCost(PowerUp.DoubleGuess, Currency.Gold);
            view.SetDoubleGuessGoldCost(doubleGuessCost);
            view.SetDoubleGuessState(state);
            CurrencyPowerUp doubleGuessPowerUp = getCurrencyPowerUp(PowerUp.DoubleGuess);
            if (doubleGuessPowerUp.Locked)
            {
                view.LockDoubleGuessFeature();
            }

            if (doubleGuessPowerUp.HasStock())
            {
                view.SetDoubleGuessStock(doubleGuessPowerUp.Stock);
            }

            if (doubleGuessPowerUp.Infinite)
            {
                view.SetInfiniteDoubleGuess();
            }
        }

        private void PrepareSkip(PowerUpWidget.State state = PowerUpWidget.State.Active)
        {
            int skipCost = powerUpService.GetCost(PowerUp.Skip, Currency.Gold);
            view.SetSkipGoldCost(skipCost);
            view.SetSkipState(state);
            CurrencyPowerUp skipPowerUp = getCurrencyPowerUp(PowerUp.Skip);
            if (skipPowerUp.Locked)
            {
                view.LockSkipFeature();
            }

            if (skipPowerUp.HasStock())
            {
                view.SetSkipStock(skipPowerUp.Stock);
            }

            if (skipPowerUp.Infinite)
            {
                view.SetInfiniteSkips();
            }
        }

        /// <summary>
        /// With no arguments, all three power-ups are passed to the view as Inactive.
        /// </summary>
        public virtual void DisablePowerUps(PowerUpWidget.State bombState = PowerUpWidget.State.Inactive,
                           	PowerUpWidget.State doubleGuessState = PowerUpWidget.State.Inactive,
                           	PowerUpWidget.State skipQuestionState = PowerUpWidget.State.Inactive)
        {
            view.DisablePowerUps(bombState, doubleGuessState, skipQuestionState);
        }

        public virtual void Hide()
        {
            RemoveListeners();
            view.Hide();
        }

        /// <summary>
        /// The extra time pop-up is enabled only when the ExtraTime power-up is not locked.
        /// </summary>
        public virtual bool IsExtraTimePopUpEnabled()
        {
            return !getCurrencyPowerUp(PowerUp.ExtraTime).Locked;
        }

        private void OnBomb()
        {
            OnBombPowerUp();
        }

        private void OnSkip()
        {
            OnSkipPowerUp();
        }

        private void OnDoubleGuess()
        {
            OnDoubleGuessPowerUp();
        }

        private void AddListeners()
        {
            // Removing a handler that is not attached does nothing, so this is safe on the first
            // call.
            RemoveListeners();
            view.OnBombPowerUp += OnBomb;
            view.OnSkipPowerUp += OnSkip;
            view.OnDoubleGuessPowerUp += OnDoubleGuess;
        }

        private void RemoveListeners()
        {
            view.OnBombPowerUp -= OnBomb;
            view.OnSkipPowerUp -= OnSkip;
            view.OnDoubleGuessPowerUp -= OnDoubleGuess;
        }
    }
}
