/*
 * Reward response body read by Json.NET: "rewards" maps names to integer counts and "applied" is a
 * flag. A key missing from the JSON leaves its field at its default, so rewards would be null.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Garvotor.Sylania.VideoReward.Infrastructure.Response
{
    public class RewardResponse
    {
        [JsonProperty("rewards")]
        public Dictionary<string, int> rewards;
        [JsonProperty("applied")]
        public bool applied;

        public static RewardResponse Deserialize(string json)
        {
            return JsonConvert.DeserializeObject<RewardResponse>(json);
        }
    }

}
