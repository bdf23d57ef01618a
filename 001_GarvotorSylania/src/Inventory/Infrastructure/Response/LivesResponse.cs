/*
 * Lives amount plus an infinite flag; a missing or null flag reads as false.
 */
using Newtonsoft.Json;

namespace Garvotor.Sylania.Inventory.Infrastructure.Response
{
    public class LivesResponse : CurrencyResponse
    {
        [JsonProperty("infinite", NullValueHandling = NullValueHandling.Ignore)]
        public bool infinite;
    }
}
