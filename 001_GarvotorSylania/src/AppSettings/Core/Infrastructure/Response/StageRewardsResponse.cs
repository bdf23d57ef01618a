/*
 * JSON shape of one stage: its number and reward list, which UserProgressResponse maps into a
 * StageConfig.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Garvotor.Sylania.AppSettings.Core.Infrastructure.Response
{
    public class StageRewardsResponse
    {
        [JsonProperty("number")]
        public int number;

        [JsonProperty("rewards")]
        public List<RewardItemResponse> rewards;
    }
}
