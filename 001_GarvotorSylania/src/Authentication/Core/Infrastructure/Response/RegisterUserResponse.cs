/*
 * Parsed reply to user registration, shaped like LoginResponse plus an email. It exposes the id
 * and username as a RegisteredUserDetail and the experiment tag separately.
 */
using Garvotor.Sylania.Authentication.Core.Actions.Messages;
using Garvotor.Sylania.Shared.Infrastructure.Response;
using Newtonsoft.Json;
using DefaultValue = System.ComponentModel.DefaultValueAttribute;
using DefaultValueHandling = Newtonsoft.Json.DefaultValueHandling;
using Functional.Maybe;

namespace Garvotor.Sylania.Authentication.Core.Infrastructure.Response
{
    public class RegisterUserResponse
    {
        [JsonProperty("id")]
        public long Id;

        [JsonProperty("email")]
        public string Email;

        [JsonProperty("username")]
        public string Username;

        [JsonProperty("has_pass")]
        public bool HasPassword;

        [JsonProperty("tag")]
        public ExperimentTagResponse tag;

        /// <summary>
        /// A reply without is_new_user leaves IsNewUser false.
        /// </summary>
        [JsonProperty("is_new_user", DefaultValueHandling = DefaultValueHandling.Populate)]
        [DefaultValue(false)]
        public bool IsNewUser;

        public static RegisterUserResponse Deserialize(string json)
        {
            return JsonConvert.DeserializeObject<RegisterUserResponse>(json);
        }

        public RegisteredUserDetail GetRegisteredDetail()
        {
            // Only Id and Username are passed on. Email, HasPassword and IsNewUser remain on the
            // response for callers that read the fields directly.
            return new RegisteredUserDetail(Id, Username);
        }

        public Maybe<ExperimentTagResponse> GetTag()
        {
            // Nothing when the reply has no tag.
            return tag.ToMaybe();
        }
    }
}
