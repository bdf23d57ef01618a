/*
 * JSON amount of one currency; NoAmount gives amount 0, the default for an absent currency.
 */
using Newtonsoft.Json;

namespace Garvotor.Sylania.Inventory.Infrastructure.Response
{
    public class CurrencyResponse
    {
        [JsonProperty("amount")] public int amount;

        public static CurrencyResponse NoAmount()
        {
            return new CurrencyResponse() {amount = 0};
        }
    }
}
