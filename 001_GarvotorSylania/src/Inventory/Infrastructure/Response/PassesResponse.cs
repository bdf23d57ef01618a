/*
 * JSON list of active passes, each a consumable name and its expires_at value. InventoryResponse
 * and the lives presenter treat that value as milliseconds remaining.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Garvotor.Sylania.Inventory.Infrastructure.Response
{
    public class PassesResponse
    {
        [JsonProperty("consumables", NullValueHandling = NullValueHandling.Ignore)]
        public List<ConsumablePassResponse> consumables = new List<ConsumablePassResponse>();
    }

    public class ConsumablePassResponse
    {
        [JsonProperty("consumable")] public string consumable;

        [JsonProperty("expires_at")] public int remainingMillisToExpire;
    }
}
