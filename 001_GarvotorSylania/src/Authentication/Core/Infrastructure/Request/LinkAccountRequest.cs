/*
 * Body for linking a social account: the network id, token and network name, plus the device
 * wrapped by UserRequest as {"user": {"user_device": ...}}.
 */
using Garvotor.Sylania.Authentication.Core.Infrastructure.Response;
using Newtonsoft.Json;

namespace Garvotor.Sylania.Authentication.Core.Infrastructure.Request
{
    public class LinkAccountRequest
    {
        [JsonProperty("user")] 
        public UserRequest user;

        [JsonProperty("id")]
        public string id;

        [JsonProperty("access_token")]
        public string accessToken;

        [JsonProperty("network")]
        public string network;

        public LinkAccountRequest(RegisterDeviceRequest userDevice, string id, string accessToken, string network)
        {
            // Unlike FacebookLoginRequest, no language is sent here, only the device.
            user = new UserRequest(userDevice);
            this.id = id;
            this.accessToken = accessToken;
            this.network = network;
        }
    }
}
