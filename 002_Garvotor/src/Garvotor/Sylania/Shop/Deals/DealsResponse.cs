/*
 * JSON shape of a deal set from the server: its id, the seconds it has left and its deals.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Garvotor.Sylania.Shop.Deals
{
    public class DealsResponse
    {
        [JsonProperty("id")]
        public string id;

        [JsonProperty("remaining_seconds")]
        public int RemainingSeconds;

        [JsonProperty("items")]
        public List<DealResponse> Items;
    }
}
