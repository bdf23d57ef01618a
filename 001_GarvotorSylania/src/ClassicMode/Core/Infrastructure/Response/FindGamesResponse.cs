/*
 * Reads a JSON list of full games and exposes summaries of those that are not duels.
 */
using Garvotor.Sylania.ClassicMode.Core.Actions.Messages;
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Linq;

namespace Garvotor.Sylania.ClassicMode.Core.Infrastructure.Response
{
    public class FindGamesResponse
    {
        [JsonProperty("days_since_join", NullValueHandling = NullValueHandling.Ignore)]
        public int DaysSinceJoin;
        [JsonProperty("join_date", NullValueHandling = NullValueHandling.Ignore)]
        public string JoinDate;
        [JsonProperty("list")]
        public List<GameResponse> Games = new List<GameResponse>();

        public static FindGamesResponse Deserialize(string json)
        {
            return JsonConvert.DeserializeObject<FindGamesResponse>(json);
        }

        public List<GameSummary> GetGameSummaries()
        {
            // Duel entries are dropped before mapping, so the result can be shorter than Games:
            // with three games of which one is a duel, two summaries come back.
            return Games.Where(game => !game.IsADuel).Select(game => game.GetGameSummary()).ToList();
        }

    }
}
