/*
 * Parsed reply to a successful login. It is split into a LoginDetail for the authentication flow
 * and an optional experiment tag that callers read on its own.
 */
using DefaultValue = System.ComponentModel.DefaultValueAttribute;
using DefaultValueHandling = Newtonsoft.Json.DefaultValueHandling;
using Garvotor.Sylania.Shared.Infrastructure.Response;
using Newtonsoft.Json;
using Garvotor.Sylania.Authentication.Core.Actions.Messages;
using Functional.Maybe;


namespace Garvotor.Sylania.Authentication.Core.Infrastructure.Response
{
    class LoginResponse
    {
        [JsonProperty("id")]
        public long Id;

        [JsonProperty("username")]
        public string Username;

        [JsonProperty("has_pass")]
        public bool HasPassword;

        [JsonProperty("tag")]
        public ExperimentTagResponse tag;

        /// <summary>
        /// Populate with a false DefaultValue means a reply without is_new_user leaves IsNewUser
        /// false.
        /// </summary>
        [JsonProperty("is_new_user", DefaultValueHandling = DefaultValueHandling.Populate)]
        [DefaultValue(false)]
        public bool IsNewUser;

        public static LoginResponse Deserialize(string json)
        {
            return JsonConvert.DeserializeObject<LoginResponse>(json);
        }

        /// <summary>
        /// The tag is not carried into LoginDetail. It is read separately through GetTag.
        /// </summary>
        public LoginDetail GetLoginDetail()
        {
            // HasPassword is false when "has_pass" is missing from the reply.
            return LoginDetail.Success(Id, Username, IsNewUser, HasPassword);
        }

        public Maybe<ExperimentTagResponse> GetTag()
        {
            // The tag field is null when the JSON lacks "tag", and it becomes Nothing here, so
            // callers need no null check.
            return tag.ToMaybe();
        }
    }
}
