/*
 * Parses a user body, keeping only its "country" field.
 */
using Newtonsoft.Json;

namespace Garvotor.Sylania.PlayerSettings.Infrastructure.Response
{
	public class UserResponse
	{
		[JsonProperty("country")]
		public string Country;
	}
}
