/*
 * Parses the settings GET body into three booleans and converts them to RemoteSettings. Keys
 * absent from the JSON leave their field false. The gateway chains Deserialize and
 * ToRemoteSettings in that order.
 */
using Garvotor.Sylania.PlayerSettings.Core.Domain;
using Newtonsoft.Json;

namespace Garvotor.Sylania.PlayerSettings.Infrastructure.Response
{
    public class SettingsResponse
    {
        [JsonProperty("MAIL_NEWS")]
        public bool MailNews;

        [JsonProperty("FB_SHOW_NAME")]
        public bool FacebookShowName;

        [JsonProperty("FB_SHOW_PICTURE")]
        public bool FacebookShowPicture;

        public static SettingsResponse Deserialize(string json)
        {
            return JsonConvert.DeserializeObject<SettingsResponse>(json);
        }

        public RemoteSettings ToRemoteSettings()
        {
            return new RemoteSettings(MailNews, FacebookShowName, FacebookShowPicture);
        }
    }
}
