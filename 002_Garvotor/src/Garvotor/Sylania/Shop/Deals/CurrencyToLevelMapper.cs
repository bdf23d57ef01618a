/*
 * Fixed lookup from a currency to a number, built once in the static constructor. Only Bombs,
 * DoubleGuesses, ExtraTimes and Skips have entries; other currencies have none.
 */
using Garvotor.Sylania.Shop.Domain;
using Garvotor.Collections;

namespace Garvotor.Sylania.Shop.Deals
{
    public class CurrencyToLevelMapper
    {
        private static readonly Map<Currency, int> currencyMap;

        static CurrencyToLevelMapper()
        {
            currencyMap = Garvotor.Collections.Map.Of(
                Entry.Create(Currency.Bombs, 6),
                Entry.Create(Currency.DoubleGuesses, 6),
                Entry.Create(Currency.ExtraTimes, 12),
                Entry.Create(Currency.Skips, 12));
        }

        public static int Map(Currency reward)
        {
            return currencyMap[reward];
        }
    }
}
