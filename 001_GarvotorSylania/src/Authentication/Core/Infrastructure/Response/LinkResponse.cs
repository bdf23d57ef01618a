/*
 * Parsed reply to an account link, holding the numeric user id, username and email. Keys missing
 * from the JSON leave 0 or null.
 */
using JsonProperty = Newtonsoft.Json.JsonPropertyAttribute;

namespace Garvotor.Sylania.Authentication.Core.Infrastructure.Response
{
	public class LinkResponse
	{
		[JsonProperty("id")]
		public long id;

		[JsonProperty("username")]
		public string userName;

		[JsonProperty("email")]
		public string email;

        public static LinkResponse Deserialize(string json)
        {
            return Newtonsoft.Json.JsonConvert.DeserializeObject<LinkResponse>(json);
        }
    }
}
