/*
 * Implements MinishopWidget by sending each item in the list to one of five PowerUpWidgets chosen
 * by its currency. Each widget gets a closure that raises OnItemButtonPressed with that exact
 * item, and the item's Unlocked flag becomes the widget's enabled state. Widgets whose currency is
 * not in the list keep whatever they showed before.
 */
using System;
using Garvotor.Sylania.Inventory.Core.Domain;
using UnityEngine;
using System.Collections.Generic;
using Garvotor.Sylania.Minishop.Core.Domain;
using Garvotor.Sylania.Minishop.Presentation;

namespace Garvotor.Sylania.Minishop.UnityDelivery
{
    public class UnityMinishopWidget : MonoBehaviour, MinishopWidget
    {
        /// <summary>
        /// Raised only from the click closures that PreparePowerUps hands to the widgets.
        /// </summary>
        public event Action<MinishopItem> OnItemButtonPressed;
        [SerializeField] private PowerUpWidget doubleGuess;
        [SerializeField] private PowerUpWidget skip;
        [SerializeField] private PowerUpWidget extraTime;
        [SerializeField] private PowerUpWidget bomb;
        [SerializeField] private PowerUpWidget gold;

        public void Show(List<MinishopItem> powerUps)
        {
            // Items are handled in list order. If two items share a currency, the later one
            // overwrites the widget's text, state and handler.
            powerUps.ForEach(PreparePowerUps);
        }

        private void PreparePowerUps(MinishopItem item)
        {
            // A currency outside these five is ignored.
            if (item.Currency == Currency.Bombs)
            {
                // The lambda captures this item, so a click reports the item that was current when
                // Show ran.
                bomb.Show(item.Balance, () => OnItemButtonPressed(item), item.Unlocked, item.ItemPass);
            }
            else if (item.Currency == Currency.Skips)
            {
                skip.Show(item.Balance, () => OnItemButtonPressed(item), item.Unlocked, item.ItemPass);
            }
            else if (item.Currency == Currency.ExtraTimes)
            {
                extraTime.Show(item.Balance, () => OnItemButtonPressed(item), item.Unlocked, item.ItemPass);
            }
            else if (item.Currency == Currency.DoubleGuesses)
            {
                doubleGuess.Show(item.Balance, () => OnItemButtonPressed(item), item.Unlocked, item.ItemPass);
            }
            else if (item.Currency == Currency.Gold)
            {
                gold.Show(item.Balance, () => OnItemButtonPressed(item), item.Unlocked, item.ItemPass);
            }
        }
    }
}
