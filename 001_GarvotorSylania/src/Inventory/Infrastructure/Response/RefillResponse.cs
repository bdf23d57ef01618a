/*
 * Refill settings for one consumable. When seconds_until_refill is absent, deserialization fills
 * in -1, which InventoryResponse reads as no refill pending; instances made with new hold 0.
 */
using System.ComponentModel;
using Newtonsoft.Json;

namespace Garvotor.Sylania.Inventory.Infrastructure.Response
{
    public class RefillResponse
    {
        [JsonProperty("limit")] public int limit;

        [JsonProperty("seconds_between_refills")]
        public int secondsBetweenRefills;

        [DefaultValue(-1)]
        [JsonProperty("seconds_until_refill", DefaultValueHandling = DefaultValueHandling.Populate)]
        public int secondsUntilRefill;
    }
}
