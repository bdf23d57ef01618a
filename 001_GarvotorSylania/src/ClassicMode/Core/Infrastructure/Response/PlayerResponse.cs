/*
 * Json.NET mapping of one player's charges and crowns; GameSummaryResponse scores a player by the
 * crown count.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Garvotor.Sylania.ClassicMode.Core.Infrastructure.Response
{
    public class PlayerResponse
    {
        [JsonProperty("charges")] public int Charges;
        /// <summary>
        /// The initializer, together with ignoring null, keeps this an empty list when crowns is
        /// null or missing, so Count yields 0 instead of failing.
        /// </summary>
        [JsonProperty("crowns", NullValueHandling = NullValueHandling.Ignore)] public List<string> Crowns = new List<string>();
    }
}
