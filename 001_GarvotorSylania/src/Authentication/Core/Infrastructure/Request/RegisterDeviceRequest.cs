/*
 * Device description used by the login, registration and link requests. courier_service_type and
 * notification_id are omitted when null; the other three fields always appear.
 */
using JsonProperty = Newtonsoft.Json.JsonPropertyAttribute;

namespace Garvotor.Sylania.Authentication.Core.Infrastructure.Request
{
	public class RegisterDeviceRequest
	{
		[JsonProperty("account_type")]
		public string accountType;

		[JsonProperty("courier_service_type", NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
		public string courierServiceType;

		[JsonProperty("device")]
		public string device;

		[JsonProperty("installation_id")]
		public string installationId;

		[JsonProperty("notification_id", NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
		public string notificationId;
	}
}
