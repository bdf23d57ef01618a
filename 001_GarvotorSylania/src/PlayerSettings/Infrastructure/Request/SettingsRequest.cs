/*
 * Builds the JSON body for saving toggles. The three user toggles are written under fixed keys as
 * the strings "true" or "false", and three further keys are always sent with constant values.
 */
using Garvotor.Sylania.PlayerSettings.Core.Domain;
using Newtonsoft.Json;

namespace Garvotor.Sylania.PlayerSettings.Infrastructure.Request
{
    public class SettingsRequest
    {
        private const string True = "true";
        private const string False = "false";

        [JsonProperty("FB_SHOW_NAME")]
        public string FacebookShowName;

        [JsonProperty("FB_SHOW_PICTURE")]
        public string FacebookShowPicture;

        [JsonProperty("MAIL_NEWS")]
        public string MailNews;

        /// <summary>
        /// These three keys are not taken from RemoteSettings, so every save sends ALLOW_OG_POSTS
        /// as "true" and the other two as "false".
        /// </summary>
        [JsonProperty("ALLOW_OG_POSTS")]
        public string AllowOgPosts = True;

        [JsonProperty("CHAT_ENABLED")]
        public string ChatEnabled = False;

        [JsonProperty("FAVORITES_ONLY")]
        public string FavoritesOnly = False;

        private SettingsRequest(bool mailNews, bool facebookShowName, bool facebookShowPicture)
        {
            MailNews = Serialize(mailNews);
            FacebookShowName = Serialize(facebookShowName);
            FacebookShowPicture = Serialize(facebookShowPicture);
        }

        public static SettingsRequest Create(RemoteSettings remoteSettings)
        {
            return new SettingsRequest(remoteSettings.MailNews, remoteSettings.FacebookShowMyName, remoteSettings.FacebookShowMyPhoto);
        }

        /// <summary>
        /// For example, MailNews true becomes the string "true", not a JSON boolean.
        /// </summary>
        private string Serialize(bool value)
        {
            return value ? True : False;
        }
    }
}
