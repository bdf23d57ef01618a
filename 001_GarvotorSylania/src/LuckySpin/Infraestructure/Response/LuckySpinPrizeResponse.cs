/*
 * Holds one prize entry from the response JSON and copies its id, amount and raw type string
 * straight into a LuckySpinPrize, with no validation.
 */
using Garvotor.Sylania.Inventory.Core.Domain;
using Garvotor.Sylania.LuckySpin.Core.Domain;
using Newtonsoft.Json;

namespace Garvotor.Sylania.LuckySpin.Infraestructure.Response
{
    public class LuckySpinPrizeResponse
    {
        [JsonProperty("id")]
        public int id;

        [JsonProperty("amount")]
        public int amount;

        [JsonProperty("type")]
        public string type;

        public LuckySpinPrize ToReward()
        {
            return new LuckySpinPrize(id, amount, type);
        }
    }
}
