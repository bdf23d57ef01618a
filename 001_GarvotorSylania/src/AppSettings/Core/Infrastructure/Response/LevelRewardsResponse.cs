/*
 * JSON wrapper holding the "levels" array; UserProgressResponse maps each entry into a
 * LevelConfig.
 */
using System.Collections.Generic;
using Garvotor.Sylania.AppSettings.Core.Domain;
using Newtonsoft.Json;

namespace Garvotor.Sylania.AppSettings.Core.Infrastructure.Response
{
    public class LevelRewardsResponse
    {
        [JsonProperty("levels")]
        public List<LevelResponse> Levels;
    }
}
