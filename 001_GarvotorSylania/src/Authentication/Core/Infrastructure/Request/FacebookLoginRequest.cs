/*
 * Body for signing in with Facebook: the Facebook id and token, an optional email, the time zone,
 * and a nested user object with language and device data. Network is always serialised as
 * "facebook".
 */
using Newtonsoft.Json;

namespace Garvotor.Sylania.Authentication.Core.Infrastructure.Request 
{
	public class FacebookLoginRequest
	{
		/// <summary>
		/// A null email is left out of the JSON rather than sent as null.
		/// </summary>
		[JsonProperty("email", NullValueHandling = NullValueHandling.Ignore)]
		public string email;

		[JsonProperty("id")]
		public string facebookUserId;

		[JsonProperty("user")]
		public LanguageAndDeviceInfo languageAndDeviceInfo;

		[JsonProperty("access_token")]
		public string facebookToken;

		[JsonProperty("time_zone_id")]
		public readonly string timeZoneId;

		[JsonProperty("network")]
		public readonly string network = "facebook";

		public FacebookLoginRequest(string email, string facebookUserId, string language, string facebookToken, RegisterDeviceRequest registerDeviceRequest, string timeZoneId)
		{
			this.email = email;
			this.facebookUserId = facebookUserId;
			// Builds the nested "user" object, so language sits beside user_device instead of at
			// the top level.
			languageAndDeviceInfo = new LanguageAndDeviceInfo() { language = language, deviceInfo = registerDeviceRequest };
			this.facebookToken = facebookToken;
			this.timeZoneId = timeZoneId;
		}
	}
}
