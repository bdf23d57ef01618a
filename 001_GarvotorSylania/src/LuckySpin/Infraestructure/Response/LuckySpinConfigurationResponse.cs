/*
 * Deserializes the configuration JSON and converts it into a LuckySpinConfiguration made of the
 * prize definitions and the remaining-seconds countdown.
 */
using Garvotor.Sylania.LuckySpin.Core.Domain;
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Linq;

namespace Garvotor.Sylania.LuckySpin.Infraestructure.Response
{
    public class LuckySpinConfigurationResponse
    {
        [JsonProperty("prizes")]
        public List<LuckySpinPrizeResponse> prizes;

        /// <summary>
        /// Passed unchanged into the configuration. The button presenter reads GetRemainingSeconds
        /// and treats 0 as a spin being available now.
        /// </summary>
        [JsonProperty("remaining_seconds")]
        public int remainingSeconds;


        public static LuckySpinConfigurationResponse Deserialize(string json)
        {
            return JsonConvert.DeserializeObject<LuckySpinConfigurationResponse>(json);
        }

        public LuckySpinConfiguration ToConfiguration()
        {
            var prizes = this.prizes.Select(prize => prize.ToReward()).ToList();
            var config = new LuckySpinConfiguration(prizes, remainingSeconds);
            return config;
        }
    }
}
