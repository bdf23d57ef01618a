/*
 * Nested "user" object of FacebookLoginRequest, carrying the language code and the device details
 * under "user_device".
 */
using Newtonsoft.Json;

namespace Garvotor.Sylania.Authentication.Core.Infrastructure.Request
{
	public class LanguageAndDeviceInfo
	{
		[JsonProperty("language")]
		public string language;

		[JsonProperty("user_device")]
		public RegisterDeviceRequest deviceInfo;
	}
}
