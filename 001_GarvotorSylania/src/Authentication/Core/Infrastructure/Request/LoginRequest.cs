/*
 * Sign-in body by email or username. Password and user_device are dropped from the JSON when null,
 * while email, username and time_zone_id are still written, as null, when unset.
 */
using Garvotor.Sylania.Authentication.Core.Infrastructure.Request;
using Newtonsoft.Json;

namespace Garvotor.Sylania.Authentication.Core.Infrastructure.Request
{
	class LoginRequest
	{
		[JsonProperty("email")]
		public string email;

		[JsonProperty("username")]
		public string username;

		[JsonProperty("password", NullValueHandling = NullValueHandling.Ignore)]
		public string password;

		[JsonProperty("user_device", NullValueHandling = NullValueHandling.Ignore)]
		public RegisterDeviceRequest deviceRequest;

        [JsonProperty("time_zone_id")]
        public string timeZoneId;
    }
}
