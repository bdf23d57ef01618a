/*
 * Builds the JSON body for saving account details. The new password is set only when one is given;
 * otherwise it stays null and NullValueHandling.Ignore leaves the key out. The three bool flags
 * are never assigned here, so they are always sent as false.
 */
using Functional.Maybe;
using Newtonsoft.Json;
using NullValueHandling = Newtonsoft.Json.NullValueHandling;

namespace Garvotor.Sylania.PlayerSettings.Infrastructure.Request
{
	public class UserAccountSettingsRequest
	{
        [JsonProperty("country")]
		public string Country;

		[JsonProperty("username")]
		public string UserName;

		[JsonProperty("new_password", NullValueHandling = NullValueHandling.Ignore)]
		public string NewPassword;

		[JsonProperty("autogenerate_username")]
		public bool AutoGenerateUserName;

		[JsonProperty("guest")]
		public bool Guest;

		[JsonProperty("validate_domain")]
		public bool ValidateDomain;

		private UserAccountSettingsRequest(string userName, Maybe<string> newPassword, string country)
		{
			UserName = userName;
			Country = country;
			newPassword.Do(password => NewPassword = password);
		}

		public static UserAccountSettingsRequest Create(string userName, Maybe<string> newPassword, string country)
		{
			return new UserAccountSettingsRequest(userName, newPassword, country);
		}
	}
}
