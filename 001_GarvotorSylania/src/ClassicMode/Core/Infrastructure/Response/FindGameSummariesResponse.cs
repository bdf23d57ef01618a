/*
 * Reads a JSON game-summary list and converts each entry into a GameSummary domain object.
 */
using Garvotor.Sylania.ClassicMode.Core.Actions.Messages;
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Linq;

namespace Garvotor.Sylania.ClassicMode.Core.Infrastructure.Response
{
    public class FindGameSummariesResponse
    {
        /// <summary>
        /// When reading, a JSON null here is skipped rather than assigned, so DaysSinceJoin keeps
        /// 0.
        /// </summary>
        [JsonProperty("days_since_join", NullValueHandling = NullValueHandling.Ignore)]
        public int DaysSinceJoin;
        [JsonProperty("join_date", NullValueHandling = NullValueHandling.Ignore)]
        public string JoinDate;
        [JsonProperty("list")]
        public List<GameSummaryResponse> GameSummaries = new List<GameSummaryResponse>();

        public static FindGameSummariesResponse Deserialize(string json)
        {
            return JsonConvert.DeserializeObject<FindGameSummariesResponse>(json);
        }

        public List<GameSummary> GetGameSummaries()
        {
            return GameSummaries.Select(gameSummary => gameSummary.Deserialize()).ToList();
        }

    }
}
