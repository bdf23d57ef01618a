/*
 * Maps the JSON of a reward reply onto the domain Reward, where id is the slot and "reward" holds
 * the type and quantity.
 */
using Garvotor.Sylania.RewardRoulette.Core.Domain;
using Newtonsoft.Json;

namespace Garvotor.Sylania.RewardRoulette.Core.Infrastructure
{
    public class RewardResponse
    {
        [JsonProperty("id")] public int id;

        [JsonProperty("reward")] public InnerRewardResponse innerRewardResponse;

        public static RewardResponse Deserialize(string json)
        {
            return JsonConvert.DeserializeObject<RewardResponse>(json);
        }

        /// <summary>
        /// Only "COINS" gives a gold reward; any other type, or none, gives Empty with its quantity
        /// forced to 0, so {"id":3,"reward":{"type":"GEMS","quantity":50}} becomes slot 3, Empty,
        /// 0.
        /// </summary>
        public Reward GetReward()
        {
            int slot = id;
            var type = GetRewardType(innerRewardResponse.type);
            var quantity = innerRewardResponse.quantity;
            return new Reward(slot, type, type == RewardType.Empty ? 0 : quantity);
        }

        private RewardType GetRewardType(string type)
        {
            switch (type)
            {
                case "COINS":
                    return RewardType.Gold;
                default:
                    return RewardType.Empty;
            }
        }
    }

    public class InnerRewardResponse
    {
        [JsonProperty("type")] public string type;
        [JsonProperty("quantity")] public int quantity;
    }
}
