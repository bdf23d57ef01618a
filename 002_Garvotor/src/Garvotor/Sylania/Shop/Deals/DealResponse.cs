/*
 * JSON shape of one deal as received from the server, read by Json.NET through the JsonProperty
 * names.
 */
using Functional.Maybe;
using Newtonsoft.Json;
using Garvotor.Sylania.Shop.Deals.Domain;
using Garvotor.Sylania.Shop.Core.Domain;
using Garvotor.Sylania.Shop.Domain;
using Functional;

namespace Garvotor.Sylania.Shop.Deals
{
    public class DealResponse
    {
        [JsonProperty("id")]
        public string Id;

        [JsonProperty("reward_type")]
        public string RewardType;

        /// <summary>
        /// A JSON null here is skipped instead of failing to fit into an int, which leaves
        /// RewardAmount at 0.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "reward_amount")]
        public int RewardAmount;

        [JsonProperty("reward_duration_in_seconds")]
        public int RewardDurationInSeconds;

        [JsonProperty("cost_currency")]
        public string CostCurrency;

        [JsonProperty("cost_amount")]
        public int CostAmount;

        /// <summary>
        /// A missing or zero duration makes this false, which marks an amount-based deal.
        /// </summary>
        public bool IsDurationDeal()
        {
            return RewardDurationInSeconds > 0;
        }
    }
}
