/*
 * Maps the JSON returned by a prize claim onto public fields and turns it into a LuckySpinClaim
 * that holds the claim id and the won rewards.
 */
using Garvotor.Sylania.LuckySpin.Core.Domain;
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Linq;

namespace Garvotor.Sylania.LuckySpin.Infraestructure.Response
{
    public class ClaimLuckySpinPrizeResponse
    {
        [JsonProperty("id")]
        public int id;

        [JsonProperty("can_spin_again")]
        public bool canSpinAgain;

        /// <summary>
        /// The JSON key is the singular "reward" but holds a list of won prizes. Each one is
        /// converted through LuckySpinWonPrizeResponse.ToReward.
        /// </summary>
        [JsonProperty("reward")]
        public List<LuckySpinWonPrizeResponse> rewards;

        [JsonProperty("next_rewards")]
        public List<LuckySpinPrizeResponse> nextPrizes;

        public static ClaimLuckySpinPrizeResponse Deserialize(string json)
        {
            return JsonConvert.DeserializeObject<ClaimLuckySpinPrizeResponse>(json);
        }

        public LuckySpinClaim ParseToDomain()
        {
            // A missing next_rewards list is replaced by an empty one. The claim built below
            // carries only the id and rewards, so canSpinAgain and nextPrizes stay on this object.
            if (nextPrizes == null)
            {
                nextPrizes = new List<LuckySpinPrizeResponse>();
            }

            var rewards = this.rewards.Select(reward => reward.ToReward()).ToList();
            return new LuckySpinClaim(id, rewards);
        }
    }
}
