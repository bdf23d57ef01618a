/*
 * Request body for a consumable trade: the currency is stored as a single JSON field named
 * consumable.
 */
using Garvotor.Collections;
using Garvotor.Sylania.Inventory.Core.Domain;
using Newtonsoft.Json;

namespace Garvotor.Sylania.Minishop.Infrastructure
{
    public class TradeConsumableRequest
    {
        [JsonProperty("consumable")] private readonly string consumable;

        public TradeConsumableRequest(Currency currency)
        {
            consumable = MapCurrencyToConsumable(currency);
        }
        
        /// <summary>
        /// Only bombs, skips, double guesses and extra times have names here, and the table is
        /// built anew on each call; for example, Currency.Bombs gives "bomb".
        /// </summary>
        private static string MapCurrencyToConsumable(Currency currency)
        {
            Map<Currency, string> reward = Map.Of(
                Entry.Create(Currency.Bombs, "bomb"),
                Entry.Create(Currency.Skips, "skip"),
                Entry.Create(Currency.DoubleGuesses, "double_guess"),
                Entry.Create(Currency.ExtraTimes, "extra_time")
            );
            return reward[currency];
        }
    }
}
