/*
 * Parses a failed account-save body. Only the numeric "code" field is read, and any other fields
 * are ignored.
 */
using Newtonsoft.Json;

namespace Garvotor.Sylania.PlayerSettings.Infrastructure.Response
{
	public class SaveUserAccountSettingsErrorResponse
	{
		[JsonProperty("code")]
		public int code;
		
		public static SaveUserAccountSettingsErrorResponse Deserialize(string json)
		{
			return JsonConvert.DeserializeObject<SaveUserAccountSettingsErrorResponse>(json);
		}
	}
}
