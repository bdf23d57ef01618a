/*
 * JSON body that wraps one consumable request under the "consumable" key.
 */
using Garvotor.Sylania.PowerUps.Infraestructure.Request;
using Newtonsoft.Json;

namespace Garvotor.Sylania.Inventory.Infrastructure.Request
{
    public class PayToRefillLivesRequest
    {
        [JsonProperty("consumable")] public ConsumableRequest consumableRequest;
    }
}
