/*
 * Turns a login error body into a LoginError chosen by its numeric "code".
 */
using Garvotor.Sylania.Authentication.Core.Errors;
using JsonProperty = Newtonsoft.Json.JsonPropertyAttribute;

namespace Garvotor.Sylania.Authentication.Core.Infrastructure.Response
{
    class LoginErrorResponse
    {
        [JsonProperty("code")]
        public int code;

        public static LoginErrorResponse Deserialize(string json)
        {
            return Newtonsoft.Json.JsonConvert.DeserializeObject<LoginErrorResponse>(json);
        }

        public LoginError GetLoginError()
        {
            // Several codes can share one result: 602 and 605 both give UserHasPassword. A body
            // without "code" leaves 0, which, like any value not listed, falls to UnhandledError.
            switch (code)
            {
                case 603:
                    return LoginError.UserHasNoPassword();
                case 602:
                case 605:
                    return LoginError.UserHasPassword();
                case 604:
                    return LoginError.InvalidPassword();
                case 301:
                    return LoginError.UserNotFound();
                default:
                    return LoginError.UnhandledError();
            }
        }
    }
}
