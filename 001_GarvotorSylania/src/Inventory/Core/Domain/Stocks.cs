/*
 * Accumulates an amount per currency in a dictionary that Newtonsoft.Json reads and writes under
 * the "stocks" key, and reports each entry as a ConsumableUsed.
 */
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;

namespace Garvotor.Sylania.Inventory.Core.Domain
{
    public class Stocks
    {
        [JsonProperty("stocks")] private readonly Dictionary<Currency, int> stocks;

        public Stocks()
        {
            stocks = new Dictionary<Currency, int>();
        }

        /// <summary>
        /// Amounts add up: adding 1 bomb and then 2 stores 3. A negative amount lowers the total.
        /// </summary>
        public virtual void Add(Currency currency, int amount)
        {
            stocks[currency] = Get(currency) + amount;
        }

        public int Get(Currency currency)
        {
            var itemsForCurrency = stocks.ContainsKey(currency);
            return itemsForCurrency ? stocks[currency] : 0;
        }

        /// <summary>
        /// Yields one entry for each currency ever added, including any whose total has come back
        /// to zero.
        /// </summary>
        public List<ConsumableUsed> GetConsumables()
        {
            return stocks
                .Select((currency) => new ConsumableUsed(currency.Key, currency.Value))
                .ToList();
        }
    }
}
