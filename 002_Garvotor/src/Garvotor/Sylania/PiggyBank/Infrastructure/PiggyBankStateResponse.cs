/*
 * Target type for Newtonsoft.Json when reading the piggy bank response, converted afterwards to
 * the domain PiggyBankState.
 */
using Garvotor.Sylania.PiggyBank.Core.Domain;
using Newtonsoft.Json;

namespace Garvotor.Sylania.PiggyBank.Infrastructure
{
    internal class PiggyBankStateResponse
    {
        [JsonProperty("gold_reward")]
        public int goldReward;
        [JsonProperty("gold_capacity")]
        public int goldCapacity;
        /// <summary>
        /// The server's percentage field fills progressPercent. Any field absent from the JSON
        /// keeps its default of 0 or null.
        /// </summary>
        [JsonProperty("percentage")]
        public int progressPercent;
        [JsonProperty("milestone")]
        public int milestone;
        [JsonProperty("product_id")]
        public string productId;

        internal static PiggyBankStateResponse Deserialize(string body)
        {
            return JsonConvert.DeserializeObject<PiggyBankStateResponse>(body);
        }

        /// <summary>
        /// Arguments follow the PiggyBankState constructor order: reward, capacity, percent,
        /// milestone, product id.
        /// </summary>
        internal PiggyBankState ToModel()
        {
            return new PiggyBankState(goldReward, goldCapacity, progressPercent, milestone, productId);
        }
    }
}
