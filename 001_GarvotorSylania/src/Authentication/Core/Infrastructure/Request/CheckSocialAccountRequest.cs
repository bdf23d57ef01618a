/*
 * Request body pairing a social-network account id with its network name and access token.
 * Newtonsoft writes it as "id", "network" and "access_token", and the private setters keep the
 * values fixed after construction.
 */
using Newtonsoft.Json;

namespace Garvotor.Sylania.Authentication.Core.Infrastructure.Request
{
    public class CheckSocialAccountRequest
    {
        public CheckSocialAccountRequest(string socialId, string network, string accessToken)
        {
            SocialId = socialId;
            Network = network;
            AccessToken = accessToken;
        }

        [JsonProperty("id")]
        public string SocialId { get; private set; }

        [JsonProperty("network")]
        public string Network { get; private set; }

        [JsonProperty("access_token")]
        public string AccessToken { get; private set; }
    }
}
