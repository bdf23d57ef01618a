/*
 * Request body for adding a reward; Json.NET writes the referral string under the "referral" key.
 */
using Newtonsoft.Json;

namespace Garvotor.Sylania.VideoReward.Infrastructure.Request
{
    class AddRewardRequest
    {
        [JsonProperty("referral")]
        public string referral;
    }
}
