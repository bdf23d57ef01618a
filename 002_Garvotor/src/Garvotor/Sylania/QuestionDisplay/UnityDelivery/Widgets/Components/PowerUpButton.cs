/*
 * Wraps a button and its icons. Awake forwards the button's clicks to OnClick, SetState sets
 * whether the button can be pressed, and SetLocked shows or hides the lock icon. The three display
 * methods each go through ShowOnly, so only one of the infinite icon, stock counter and gold price
 * shows at a time.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Garvotor.Sylania.QuestionDisplay.UnityDelivery.Widgets.Components
{
    /// <summary>
    /// One power-up button of the question screen: usable or not, locked by a feature, and showing
    /// either the stock held, an unlimited pass, or the gold price.
    /// </summary>
    public class PowerUpButton : MonoBehaviour
    {
        public enum State
        {
            Active,
            Inactive
        }

        [SerializeField] private Button button;
        [SerializeField] private GameObject lockedIcon;
        [SerializeField] private GameObject infiniteIcon;
        [SerializeField] private GameObject stockObject;
        [SerializeField] private TextMeshProUGUI stockCost;
        [SerializeField] private GameObject goldObject;
        [SerializeField] private TextMeshProUGUI goldCost;

        /// <summary>
        /// Starts with an empty handler, so Awake's listener can invoke it even when nothing has
        /// subscribed.
        /// </summary>
        public event Action OnClick = () => { };

        private void Awake()
        {
            button.onClick.AddListener(() => OnClick());
        }

        public void SetState(State state)
        {
            button.interactable = state == State.Active;
        }

        public void SetLocked(bool locked)
        {
            lockedIcon.SetActive(locked);
        }

        public void SetInfinite()
        {
            ShowOnly(infiniteIcon);
        }

        /// <summary>
        /// The stock is prefixed with x: a stock of 3 reads "x3".
        /// </summary>
        public void ShowStockCost(int stock)
        {
            ShowOnly(stockObject);
            stockCost.text = string.Format("x{0}", stock);
        }

        public void ShowGoldCost(int cost)
        {
            ShowOnly(goldObject);
            goldCost.text = string.Format("{0}", cost);
        }

        /// <summary>
        /// Activates the object passed and deactivates the other two. The lock icon is left alone,
        /// so a locked button keeps its cost display.
        /// </summary>
        private void ShowOnly(GameObject cost)
        {
            infiniteIcon.SetActive(cost == infiniteIcon);
            stockObject.SetActive(cost == stockObject);
            goldObject.SetActive(cost == goldObject);
        }
    }
}
