/*
 * Shows a purchase popup for one minishop item. Open fills in the icon, amount, translated name,
 * description and price, stores the exchange callback and asks the popup handler to open. Awake
 * hides the object and prepares the handler, and Start wires the exchange and close buttons once.
 * Close swaps the stored callback for a no-op before closing, and OnBack sends the back key
 * through the close button.
 */
using System;
using Garvotor.Sylania.DevelopmentTools;
using Garvotor.Sylania.Inventory.Core.Domain;
using Garvotor.Sylania.Minishop.Core.Domain;
using Garvotor.Sylania.Shared.UnityDelivery.Modals;
using Garvotor.Sylania.Utils;
using Garvotor.Translation;
using Functional.Maybe;
using TMPro;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace Garvotor.Sylania.Minishop.UnityDelivery
{
    public class MinishopBuyModal : MonoBehaviour, BackAble
    {
        /// <summary>
        /// Serialized references assigned in the Unity inspector; the four icons are toggled so at
        /// most one is visible.
        /// </summary>
        [SerializeField] private Button exchangeButton;
        [SerializeField] private Button closeButton;
        [SerializeField] private Image bombIcon;
        [SerializeField] private Image skipIcon;
        [SerializeField] private Image extraTimeIcon;
        [SerializeField] private Image doubleGuessIcon;
        [SerializeField] private TextMeshProUGUI amount;
        [SerializeField] private TextMeshProUGUI itemNameText;
        [SerializeField] private TextMeshProUGUI itemDescriptionText;
        [SerializeField] private TextMeshProUGUI itemValueText;
        [SerializeField] private PopupDisplayHandler popupDisplayHandler;
        /// <summary>
        /// Swapped on every Open and reset to a no-op by Close; the exchange button reaches it only
        /// through OnExchangeButtonClicked.
        /// </summary>
        private Action onExchangeButtonClicked;
        private Translator translator;

        private void Awake()
        {
            // The modal starts hidden, and the popup handler is given this game object so its
            // later Open and Close calls act on it.
            gameObject.SetActive(false);
            popupDisplayHandler.Setup(gameObject);
        }

        private void Start()
        {
            // Listeners are added once here. The exchange listener calls through the field, so
            // each Open can install a new callback without adding listeners again.
            exchangeButton.onClick.AddListener(OnExchangeButtonClicked);
            closeButton.onClick.AddListener(Close);
        }

        private void OnExchangeButtonClicked()
        {
            onExchangeButtonClicked();
        }

        public virtual void Open(MinishopItem item, Action onExchangeButtonClickedCallback, Translator translator)
        {
            this.translator = translator;
            // The returned observable is subscribed with no handlers, so its result is discarded.
            popupDisplayHandler.Open(string.Empty).Subscribe();
            TuenOnImage(item.Currency);
            // For example, an Amount of 3 is shown as "x3".
            amount.text = "x" + item.Amount;
            itemNameText.text = GetItemName(item.Currency);
            itemDescriptionText.text = GetItemDescription(item.Currency);
            itemValueText.text = item.Price.ToString();
            onExchangeButtonClicked = onExchangeButtonClickedCallback;
        }

        private string GetItemName(Currency itemCurrency)
        {
            // Four currencies map to name keys. Any other currency keeps the empty key, which is
            // still passed to Translate.
            var amountText = string.Empty;
            if (itemCurrency == Currency.Bombs)
                amountText = "TID_trivia_powerup_01";
            else if (itemCurrency == Currency.Skips)
                amountText = "TID_trivia_powerup_04";
            else if (itemCurrency == Currency.DoubleGuesses)
                amountText = "TID_trivia_powerup_03";
            else if (itemCurrency == Currency.ExtraTimes)
                amountText = "TID_trivia_powerup_02";
            return translator.Translate(amountText);
        }

        private string GetItemDescription(Currency itemCurrency)
        {
            // Same mapping as GetItemName, but Skips and ExtraTimes use keys with an extra suffix.
            var amountText = string.Empty;
            if (itemCurrency == Currency.Bombs)
                amountText = "TID_trivia_powerup_01_txt_sm";
            else if (itemCurrency == Currency.Skips)
                amountText = "TID_trivia_powerup_04_txt_sm_sylania";
            else if (itemCurrency == Currency.DoubleGuesses)
                amountText = "TID_trivia_powerup_03_txt_sm";
            else if (itemCurrency == Currency.ExtraTimes)
                amountText = "TID_trivia_powerup_02_txt_sm_sylania";
            return translator.Translate(amountText);
        }

        private void TuenOnImage(Currency itemCurrency)
        {
            // For the four known currencies exactly one icon stays on. Any other currency, such as
            // Gold, hides all four.
            bombIcon.gameObject.SetActive(itemCurrency == Currency.Bombs);
            skipIcon.gameObject.SetActive(itemCurrency == Currency.Skips);
            extraTimeIcon.gameObject.SetActive(itemCurrency == Currency.ExtraTimes);
            doubleGuessIcon.gameObject.SetActive(itemCurrency == Currency.DoubleGuesses);
        }

        public virtual void Close()
        {
            // Setting a no-op means an exchange click after closing does not run the previous
            // item's callback.
            onExchangeButtonClicked = () => { };
            popupDisplayHandler.Close("close").Subscribe();
        }

        public void OnBack()
        {
            // Back goes through the close button's click rather than calling Close directly, so it
            // follows the same path as a tap on that button.
            closeButton.SimulateClick();
        }
    }
}
