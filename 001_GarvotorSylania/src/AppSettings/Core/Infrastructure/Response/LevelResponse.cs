/*
 * Newtonsoft.Json shape of one level entry: its level number and the rewards listed under it.
 */
using System.Collections.Generic;
using Garvotor.Sylania.AppSettings.Core.Domain;
using Newtonsoft.Json;

namespace Garvotor.Sylania.AppSettings.Core.Infrastructure.Response
{
    public class LevelResponse
    {
        [JsonProperty("level")]
        public int Level;

        [JsonProperty("rewards")]
        public List<RewardItemResponse> Rewards;
    }
}
