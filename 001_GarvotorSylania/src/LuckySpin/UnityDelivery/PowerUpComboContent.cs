/*
 * Holds the serialized text labels for four power-up amounts, hands them out keyed by currency,
 * and shows or hides their shared content object.
 */
using Garvotor.Sylania.Inventory.Core.Domain;
using TMPro;
using Garvotor.Collections;
using UnityEngine;

namespace Garvotor.Sylania.LuckySpin.UnityDelivery
{
    [System.Serializable]
    class PowerUpComboContent
    {
        /// <summary>
        /// Show and Hide switch only this object's active state and never touch the labels
        /// directly.
        /// </summary>
        [SerializeField] GameObject content;

        [SerializeField] TextMeshProUGUI bombAmount;
        [SerializeField] TextMeshProUGUI skipAmount;
        [SerializeField] TextMeshProUGUI doubleGuessAmount;
        [SerializeField] TextMeshProUGUI extraTimeAmount;

        /// <summary>
        /// Builds a new map on each call, pairing each currency with its serialized label.
        /// </summary>
        public virtual Map<Currency, TextMeshProUGUI> GetAmounts() {
            return Map.Of<Currency, TextMeshProUGUI>(
                Entry.Create(Currency.Bombs, bombAmount),
                Entry.Create(Currency.Skips, skipAmount),
                Entry.Create(Currency.DoubleGuesses, doubleGuessAmount),
                Entry.Create(Currency.ExtraTimes, extraTimeAmount)
            );
        }

        public virtual void Show() {
            content.SetActive(true);
        }

        public virtual void Hide() {
            content.SetActive(false);
        }
    }
}
