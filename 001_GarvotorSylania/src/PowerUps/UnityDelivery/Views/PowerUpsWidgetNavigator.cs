/*
 * The question screen's three power-up buttons. Awake forwards each click to its event. Each
 * power-up has a button, a lock overlay, an infinite marker and a cost label. SetState and Lock
 * decide whether the button can be pressed and whether the lock shows. ShowInfinite and ShowCost
 * switch between the marker and the label, which holds either a stock count or a gold price. State
 * and price are set by separate calls, so a button can show a price while it cannot be pressed.
 */
using System;
using Garvotor.Sylania.Shared.UnityDelivery.Widgets;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Garvotor.Sylania.PowerUps.UnityDelivery.Views
{
    /// <summary>
    /// The power-ups bar of the question screen (bomb, double guess, skip): each button is usable
    /// or not, may be locked by a feature, and shows the stock held, an unlimited pass or the
    /// gold price.
    /// </summary>
    public class PowerUpsWidgetNavigator : MonoBehaviour, PowerUpsWidget
    {
        [SerializeField] private Button bombButton;
        [SerializeField] private Button doubleGuessButton;
        [SerializeField] private Button skipButton;
        [SerializeField] private GameObject bombLocked;
        [SerializeField] private GameObject doubleGuessLocked;
        [SerializeField] private GameObject skipLocked;
        [SerializeField] private GameObject bombInfinite;
        [SerializeField] private GameObject doubleGuessInfinite;
        [SerializeField] private GameObject skipInfinite;
        [SerializeField] private TextMeshProUGUI bombCost;
        [SerializeField] private TextMeshProUGUI doubleGuessCost;
        [SerializeField] private TextMeshProUGUI skipCost;

        /// <summary>
        /// Each event starts with an empty handler, so a click with no subscriber raises it without
        /// a null check.
        /// </summary>
        public event Action OnBombPowerUp = () => { };
        public event Action OnDoubleGuessPowerUp = () => { };
        public event Action OnSkipPowerUp = () => { };

        private void Awake()
        {
            bombButton.onClick.AddListener(() => OnBombPowerUp());
            doubleGuessButton.onClick.AddListener(() => OnDoubleGuessPowerUp());
            skipButton.onClick.AddListener(() => OnSkipPowerUp());
        }

        public void Show()
        {
            gameObject.SetActive(true);
        }

        public void Hide()
        {
            gameObject.SetActive(false);
        }

        public void SetBombState(PowerUpWidget.State state)
        {
            SetState(bombButton, bombLocked, state);
        }

        public void SetDoubleGuessState(PowerUpWidget.State state)
        {
            SetState(doubleGuessButton, doubleGuessLocked, state);
        }

        public void SetSkipState(PowerUpWidget.State state)
        {
            SetState(skipButton, skipLocked, state);
        }

        public void LockBombFeature()
        {
            Lock(bombButton, bombLocked);
        }

        public void LockDoubleGuessFeature()
        {
            Lock(doubleGuessButton, doubleGuessLocked);
        }

        public void LockSkipFeature()
        {
            Lock(skipButton, skipLocked);
        }

        /// <summary>
        /// Applies the three given states in turn; an Active state leaves that button pressable.
        /// </summary>
        public void DisablePowerUps(PowerUpWidget.State bomb, PowerUpWidget.State doubleGuess, PowerUpWidget.State skip)
        {
            SetBombState(bomb);
            SetDoubleGuessState(doubleGuess);
            SetSkipState(skip);
        }

        public void SetInfiniteBombs()
        {
            ShowInfinite(bombInfinite, bombCost);
        }

        public void SetInfiniteDoubleGuess()
        {
            ShowInfinite(doubleGuessInfinite, doubleGuessCost);
        }

        public void SetInfiniteSkips()
        {
            ShowInfinite(skipInfinite, skipCost);
        }

        /// <summary>
        /// Stock gets an x prefix, so a stock of 3 shows "x3", while a gold cost shows the bare
        /// number.
        /// </summary>
        public void SetBombStock(int stock)
        {
            ShowCost(bombInfinite, bombCost, string.Format("x{0}", stock));
        }

        public void SetDoubleGuessStock(int stock)
        {
            ShowCost(doubleGuessInfinite, doubleGuessCost, string.Format("x{0}", stock));
        }

        public void SetSkipStock(int stock)
        {
            ShowCost(skipInfinite, skipCost, string.Format("x{0}", stock));
        }

        public void SetBombGoldCost(int goldCost)
        {
            ShowCost(bombInfinite, bombCost, goldCost.ToString());
        }

        public void SetDoubleGuessGoldCost(int goldCost)
        {
            ShowCost(doubleGuessInfinite, doubleGuessCost, goldCost.ToString());
        }

        public void SetSkipGoldCost(int goldCost)
        {
            ShowCost(skipInfinite, skipCost, goldCost.ToString());
        }

        /// <summary>
        /// Any state other than Active turns the button off. The lock overlay is always hidden
        /// here, so setting a state undoes an earlier Lock on that button.
        /// </summary>
        private static void SetState(Button button, GameObject locked, PowerUpWidget.State state)
        {
            button.interactable = state == PowerUpWidget.State.Active;
            locked.SetActive(false);
        }

        /// <summary>
        /// The button stays off whatever state was set before, until the next SetState for it.
        /// </summary>
        private static void Lock(Button button, GameObject locked)
        {
            button.interactable = false;
            locked.SetActive(true);
        }

        /// <summary>
        /// The infinite marker and the cost label are shown one at a time; ShowCost undoes
        /// ShowInfinite, and ShowInfinite undoes ShowCost.
        /// </summary>
        private static void ShowInfinite(GameObject infinite, TextMeshProUGUI cost)
        {
            infinite.SetActive(true);
            cost.gameObject.SetActive(false);
        }

        private static void ShowCost(GameObject infinite, TextMeshProUGUI cost, string text)
        {
            infinite.SetActive(false);
            cost.gameObject.SetActive(true);
            cost.text = text;
        }
    }
}
