/*
 * Parses the trade response JSON with Newtonsoft and converts its nested inventory into the
 * inventory message used by the core.
 */
using Garvotor.Sylania.Inventory.Infrastructure.Response;
using Newtonsoft.Json;

namespace Garvotor.Sylania.Minishop.Infrastructure
{
    public class TradeConsumableResponse
    {
        [JsonProperty("success")] public bool success;

        /// <summary>
        /// Private, but Newtonsoft fills it because of its JsonProperty attribute.
        /// </summary>
        [JsonProperty("inventory")] private InventoryResponse inventory;

        public static TradeConsumableResponse Deserialize(string json)
        {
            return JsonConvert.DeserializeObject<TradeConsumableResponse>(json);
        }

        public Inventory.Core.Actions.Messages.Inventory ToInventory()
        {
            return inventory.ToInventory();
        }
    }
}
