/*
 * Maps a roulette reply onto a domain Roulette. A 204 status is treated as "no roulette" without
 * reading the body; any other reply is parsed as JSON with a type and a list of possible rewards,
 * each converted through RewardResponse.
 */
using System.Collections.Generic;
using System.Linq;
using Garvotor.Sylania.RewardRoulette.Core.Domain;
using Garvotor.HTTP;
using Newtonsoft.Json;

namespace Garvotor.Sylania.RewardRoulette.Core.Infrastructure
{
    public class RouletteResponse
    {
        [JsonProperty("type")] public string type;

        /// <summary>
        /// Starts as an empty list, so a reply without "possible_rewards" gives a roulette with no
        /// rewards.
        /// </summary>
        [JsonProperty("possible_rewards")]
        public List<RewardResponse> rewards = new List<RewardResponse>();

        public static RouletteResponse Deserialize(HttpResponse response)
        {
            if (response.ResponseCode == 204)
                return NoContentResponse();
            return JsonConvert.DeserializeObject<RouletteResponse>(response.Body);
        }

        /// <summary>
        /// Select is lazy, so each enumeration of the roulette's Rewards calls GetReward again and
        /// creates new Reward objects. "FREE" and "VIDEO" choose their factories; any other type,
        /// including the "NO_CONTENT" marker, gives an empty no-content roulette.
        /// </summary>
        public Roulette GetRoulette()
        {
            var rewardsResponse = rewards.Select(reward => reward.GetReward());
            switch (type)
            {
                case "FREE":
                    return Roulette.FreeRoulette(rewardsResponse);
                case "VIDEO":
                    return Roulette.VideoRoulette(rewardsResponse);
                default:
                    return Roulette.NoContentRoulette();
            }
        }

        private static RouletteResponse NoContentResponse()
        {
            return new RouletteResponse
            {
                rewards = new List<RewardResponse>(),
                type = "NO_CONTENT"
            };
        }
    }
}
