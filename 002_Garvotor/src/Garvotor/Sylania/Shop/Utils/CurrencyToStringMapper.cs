/*
 * Translates Currency values to lowercase string keys and back. The reverse map is filled once in
 * the static constructor from the forward map, so a currency added to the forward table becomes
 * parseable too.
 */
using Garvotor.Collections;
using Garvotor.Sylania.Shop.Domain;
using Functional.Maybe;

namespace Garvotor.Sylania.Shop.Utils
{
    internal static class CurrencyToStringMapper
    {
        /// <summary>
        /// The strings are not all the enum names: Lives maps to "live", and DoubleGuesses and
        /// ExtraTimes map to snake_case. If two currencies shared a string, the reverse lookup
        /// would keep whichever was written last.
        /// </summary>
        private static readonly Map<Currency, string> currencyMap = Garvotor.Collections.Map.Of<Currency, string>(
            Entry.Create(Currency.Gold, "gold"),
            Entry.Create(Currency.Lives, "live"),
            Entry.Create(Currency.Bombs, "bomb"),
            Entry.Create(Currency.Skips, "skip"),
            Entry.Create(Currency.DoubleGuesses, "double_guess"),
            Entry.Create(Currency.ExtraTimes, "extra_time"),
            Entry.Create(Currency.Crowns, "crown")
        );

        private static readonly Map<string, Currency> stringToCurrencyMap = new DictionaryMap<string, Currency>();

        static CurrencyToStringMapper()
        {
            foreach (Currency currency in currencyMap.Keys())
            {
                Maybe<string> currencyName = currencyMap.Get(currency);
                // The key comes from Keys(), so Get is expected to hold a value here.
                stringToCurrencyMap[currencyName.Value] = currency;
            }
        }

        public static string Map(Currency reward)
        {
            return currencyMap[reward];
        }
        
        public static Currency Map(string currency)
        {
            return stringToCurrencyMap[currency];
        }
    }
}
