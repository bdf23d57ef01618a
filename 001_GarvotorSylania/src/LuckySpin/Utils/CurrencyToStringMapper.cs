/*
 * Maps an inventory Currency to the lower-case name used for its reward image; seven currencies
 * have entries.
 */
using Garvotor.Collections;
using Garvotor.Sylania.Inventory.Core.Domain;

namespace Garvotor.Sylania.LuckySpin.Utils
{
    internal static class CurrencyToStringMapper
    {
        static readonly Map<Currency, string> currencyMap = Garvotor.Collections.Map.Of(
            Entry.Create(Currency.Gold, "gold"),
            Entry.Create(Currency.Lives, "live"),
            Entry.Create(Currency.Bombs, "bomb"),
            Entry.Create(Currency.Skips, "skip"),
            Entry.Create(Currency.DoubleGuesses, "double_guess"),
            Entry.Create(Currency.ExtraTimes, "extra_time"),
            Entry.Create(Currency.Crowns, "crown")
        );

        /// <summary>
        /// Looks the name up in the static table, which is built once when the class is first used;
        /// for example, Currency.Skips gives "skip".
        /// </summary>
        public static string Map(Currency reward)
        {
            return currencyMap[reward];
        }
    }
}
