/*
 * JSON features block: consumable names mapped to string values, kept as received.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Garvotor.Sylania.Inventory.Infrastructure.Response
{
    public class FeaturesResponse
    {
        [JsonProperty("consumables")] public Dictionary<string, string> consumables;
    }
}
