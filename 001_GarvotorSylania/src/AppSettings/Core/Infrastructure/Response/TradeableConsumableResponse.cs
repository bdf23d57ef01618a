/*
 * JSON shape of a purchasable consumable: cost, amount and currency.
 */
using Garvotor.Sylania.AppSettings.Core.Domain;
using Newtonsoft.Json;

namespace Garvotor.Sylania.AppSettings.Core.Infrastructure.Response
{
    public class TradeableConsumableResponse
    {
        [JsonProperty("cost")]
        public int Cost;

        /// <summary>
        /// Read from the "quantity" key, not a key named after the field.
        /// </summary>
        [JsonProperty("quantity")]
        public int Amount;

        [JsonProperty("currency")]
        public string Currency;
    }
}
