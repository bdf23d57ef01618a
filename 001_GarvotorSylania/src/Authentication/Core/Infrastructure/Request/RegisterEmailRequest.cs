/*
 * Registration body by email alone. The device is omitted when null, but time_zone_id is always
 * written, even as null.
 */
using Garvotor.Sylania.Authentication.Core.Infrastructure.Request;
using Newtonsoft.Json;

namespace Garvotor.Sylania.Authentication.Core.Infrastructure.Request
{
	class RegisterEmailRequest
	{
		[JsonProperty("email")]
		public string email;

        [JsonProperty("user_device", NullValueHandling = NullValueHandling.Ignore)]
        public RegisterDeviceRequest deviceRequest;

        [JsonProperty("time_zone_id")]
        public string timeZoneId;
    }
}
