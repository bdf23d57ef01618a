/*
 * Parses the reply to a social-account check. When the JSON has no email, or a null one, Email
 * stays null.
 */
using Newtonsoft.Json;

namespace Garvotor.Sylania.Authentication.Core.Infrastructure.Response
{
    public class CheckSocialAccountResponse
    {
        [JsonProperty("email", NullValueHandling = NullValueHandling.Ignore)]
        public string Email;

        public static CheckSocialAccountResponse Deserialize(string json)
        {
            return JsonConvert.DeserializeObject<CheckSocialAccountResponse>(json);
        }
    }
}
