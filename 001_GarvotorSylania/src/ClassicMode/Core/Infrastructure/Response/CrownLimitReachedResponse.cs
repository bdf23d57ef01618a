/*
 * Carries the boolean "reached" flag of a crown-limit response.
 */
using Newtonsoft.Json;

namespace Garvotor.Sylania.ClassicMode.Core.Infrastructure.Response
{
    public class CrownLimitReachedResponse
    {
        [JsonProperty("reached")]
        public bool reached;

    }
}
