/*
 * Turns the JSON rewards payload into the domain rewards object. Deserialize fills the "rewards"
 * list with one entry per item, reading its "type" and "quantity". ToBingoRewards then builds a
 * crowns amount from each entry's quantity.
 */
using System.Collections.Generic;
using System.Linq;
using Garvotor.Sylania.Bingo.Core;
using Garvotor.Sylania.Bingo.Core.Domain;
using Newtonsoft.Json;

namespace Garvotor.Sylania.Bingo.Infrastructure
{
    public class BingoRewardsResponse
    {
        [JsonProperty("rewards")]
        public List<BingoRewardResponse> Rewards;

        public BingoRewardsResponse()
        {
        }

        BingoRewardsResponse(List<BingoRewardResponse> Rewards)
        {
            this.Rewards = Rewards;
        }

        public BingoRewards ToBingoRewards()
        {
            var rewards = new List<BingoCurrencyAmount>();
            // The "type" value in Crown is not read here: every entry becomes a crowns amount, so
            // items [{type:x, quantity:5}, {type:y, quantity:3}] give crowns 5 and crowns 3. A
            // payload with no "rewards" list leaves Rewards null, and that yields an empty rewards
            // list instead of an exception.
            var amountsReceived = Rewards != null
                ? Rewards.Select(response => new BingoCurrencyAmount(BingoCurrency.crowns, response.Amount)).ToList()
                : rewards;

            return new BingoRewards(amountsReceived);
        }

        public static BingoRewardsResponse Deserialize(string response)
        {
            return JsonConvert.DeserializeObject<BingoRewardsResponse>(response);
        }
    }

    public class BingoRewardResponse
    {
        /// <summary>
        /// Bound to the JSON "type" key despite the field name; Amount below takes "quantity".
        /// </summary>
        [JsonProperty("type")]
        public string Crown;

        [JsonProperty("quantity")]
        public int Amount;

        public BingoRewardResponse()
        {
        }

        BingoRewardResponse(string crown, int amount)
        {
            Crown = crown;
            Amount = amount;
        }
    }
}
