/*
 * One reward from JSON: a type string and a quantity, read by UserProgressResponse.
 */
using Newtonsoft.Json;

namespace Garvotor.Sylania.AppSettings.Core.Infrastructure.Response
{
    public class RewardItemResponse
    {
        [JsonProperty("type")]
        public string type;

        [JsonProperty("quantity")]
        public int quantity;
    }
}
