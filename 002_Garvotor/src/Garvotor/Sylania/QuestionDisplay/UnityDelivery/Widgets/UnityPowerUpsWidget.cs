/*
 * Passes clicks on four power-up buttons (bomb, double guess, extra time, skip) on as events, and
 * lets outside code set each button's state, lock flag, infinite mode, stock count and gold cost.
 * Every Set*State call also clears that button's lock. For this reason the Lock* methods set the
 * state first and lock afterwards, and a later Set*State call unlocks the button again.
 * ShowNotEnoughGold plays a trigger on a separate animator. OnShow and OnHide are raised on enable
 * and disable.
 */
using Garvotor.Sylania.QuestionDisplay.Infrastructure.Providers;
using Garvotor.Sylania.QuestionDisplay.Presentation.Widgets;
using Garvotor.Sylania.QuestionDisplay.UnityDelivery.Widgets.Components;
using Garvotor.Sylania.Shared.UnityDelivery;
using System;
using UnityEngine;

namespace Garvotor.Sylania.QuestionDisplay.UnityDelivery.Widgets
{
    public class UnityPowerUpsWidget : MonoBehaviour, PowerUpsWidget
    {
        /// <summary>
        /// OnShow and OnHide start with empty handlers, so they can be raised with no subscriber;
        /// the four power-up events have no such default.
        /// </summary>
        public event Action OnShow = () => { };
        public event Action OnHide = () => { };
        public event Action OnBombPowerUp;
        public event Action OnDoubleGuessPowerUp;
        public event Action OnExtraTime;
        public event Action OnSkipPowerUp;

        [SerializeField] private PowerUpButton bomb;
        [SerializeField] private PowerUpButton doubleGuess;
        [SerializeField] private PowerUpButton extraTime;
        [SerializeField] private PowerUpButton skip;
        [SerializeField] private Animator noMoreGoldAnimator;

        private SoundPlayer soundPlayer;

        public void Awake()
        {
            PresenterProvider.For(this);
            soundPlayer = ConfigurationProvider.GetSoundPlayer();

            // Each lambda reads the event at click time, so handlers attached after Awake still
            // receive the click.
            bomb.OnClick += () => OnBombPowerUp();
            doubleGuess.OnClick += () => OnDoubleGuessPowerUp();
            extraTime.OnClick += () => OnExtraTime();
            skip.OnClick += () => OnSkipPowerUp();
        }

        private void OnEnable()
        {
            OnShow();
        }

        /// <summary>
        /// Applies the state and clears the lock; the other three Set*State methods follow the same
        /// pattern.
        /// </summary>
        public void SetBombState(PowerUpButton.State state)
        {
            bomb.SetState(state);
            bomb.SetLocked(false);
        }

        public void SetDoubleGuessState(PowerUpButton.State state)
        {
            doubleGuess.SetState(state);
            doubleGuess.SetLocked(false);
        }

        public void SetExtraTimeState(PowerUpButton.State state)
        {
            extraTime.SetState(state);
            extraTime.SetLocked(false);
        }
        public void SetSkipState(PowerUpButton.State state)
        {
            skip.SetState(state);
            skip.SetLocked(false);
        }


        public void LockBombFeature()
        {
            // The state has to be set before locking because SetBombState itself unlocks the
            // button; swapping these two lines would leave it unlocked.
            SetBombState(PowerUpButton.State.Inactive);
            bomb.SetLocked(true);
        }
        public void LockDoubleGuessFeature()
        {
            SetDoubleGuessState(PowerUpButton.State.Inactive);
            doubleGuess.SetLocked(true);
        }
        public void LockExtraTimeFeature()
        {
            SetExtraTimeState(PowerUpButton.State.Inactive);
            extraTime.SetLocked(true);
        }
        public void LockSkipFeature()
        {
            SetSkipState(PowerUpButton.State.Inactive);
            skip.SetLocked(true);
        }

        /// <summary>
        /// Only bomb, double guess and skip become Inactive here. Extra time keeps its state and no
        /// lock flag changes.
        /// </summary>
        public void DisablePowerUps()
        {
            bomb.SetState(PowerUpButton.State.Inactive);
            doubleGuess.SetState(PowerUpButton.State.Inactive);
            skip.SetState(PowerUpButton.State.Inactive);
        }

        public void SetInfiniteBombs()
        {
            Debug.Log("Infinite bomb");
            // The log line only writes to the Unity console; the button's SetInfinite makes the
            // visible change.
            bomb.SetInfinite();
        }

        public void SetInfiniteDoubleGuess()
        {
            Debug.Log("Infinite Double guess");
            doubleGuess.SetInfinite();
        }

        public void SetInfiniteExtraTime()
        {
            Debug.Log("Infinite Extra time");
            extraTime.SetInfinite();
        }

        public void SetInfiniteSkips()
        {
            Debug.Log("Infinite Skip");
            skip.SetInfinite();
        }

        /// <summary>
        /// Stock and gold-cost setters pass the number straight to the button with no range check;
        /// only SetBombStock is virtual, so a subclass can override it.
        /// </summary>
        public virtual void SetBombStock(int stock)
        {
            bomb.ShowStockCost(stock);
        }

        public void SetDoubleGuessStock(int stock)
        {
            doubleGuess.ShowStockCost(stock);
        }

        public void SetExtraTimeStock(int stock)
        {
            extraTime.ShowStockCost(stock);
        }

        public void SetSkipStock(int stock)
        {
            skip.ShowStockCost(stock);
        }

        public void SetBombGoldCost(int goldCost)
        {
            bomb.ShowGoldCost(goldCost);
        }

        public void SetDoubleGuessGoldCost(int goldCost)
        {
            doubleGuess.ShowGoldCost(goldCost);
        }

        public void SetExtraTimeGoldCost(int goldCost)
        {
            extraTime.ShowGoldCost(goldCost);
        }

        public void SetSkipGoldCost(int goldCost)
        {
            skip.ShowGoldCost(goldCost);
        }

        public void ShowNotEnoughGold()
        {
            // The animator is enabled before the trigger is set, so the trigger is processed even
            // if the animator had been switched off.
            noMoreGoldAnimator.enabled = true;
            noMoreGoldAnimator.SetTrigger("nomoregold");
        }

        private void OnDisable()
        {
            OnHide();
        }
    }
}
