/*
 * Fixed lookup from a currency to the text id of its unlimited-reward label, built once
 * statically. Only Lives, Bombs, Skips and DoubleGuesses have entries, so ExtraTimes, unlike in
 * CurrencyToLevelMapper, has no text id here.
 */
using Garvotor.Sylania.Shop.Domain;
using Garvotor.Collections;

namespace Garvotor.Sylania.Shop.Deals
{
    public class CurrencyToTidMapper
    {
        private static readonly Map<Currency, string> currencyMap;

        static CurrencyToTidMapper()
        {
            currencyMap = Garvotor.Collections.Map.Of(
                Entry.Create(Currency.Lives, "TID_shop_unlimited_lives"),
                Entry.Create(Currency.Bombs, "TID_shop_unlimited_bombs"),
                Entry.Create(Currency.Skips, "TID_shop_unlimited_skip"),
                Entry.Create(Currency.DoubleGuesses, "TID_shop_unlimited_double_guess"));
        }

        public static string Map(Currency reward)
        {
            return currencyMap[reward];
        }
    }
}
