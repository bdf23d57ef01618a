/*
 * Marks bombs, skips, double guesses and extra times as power-ups. These are the same four
 * currencies that SynchronizeInventory and InventoryService.MapTo treat as power-ups.
 */
using System.Collections.Generic;

namespace Garvotor.Sylania.Inventory.Core.Domain
{
    public static class CurrencyEx
    {
        private static readonly List<Currency> powerUps;

        public static bool IsPowerUp(this Currency currency)
        {
            return powerUps.Contains(currency);
        }

        /// <summary>
        /// The static constructor fills the list before IsPowerUp is first called, so the lookup
        /// never sees an empty list.
        /// </summary>
        static CurrencyEx()
        {
            Currency[] powerUpCurrencies =
            {
                Currency.Bombs,
                Currency.Skips,
                Currency.DoubleGuesses,
                Currency.ExtraTimes
            };
            powerUps = new List<Currency>(powerUpCurrencies);
        }
    }
}
