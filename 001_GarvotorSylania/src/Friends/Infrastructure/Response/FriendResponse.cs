/*
 * Maps one friend entry of a JSON response onto public fields through Newtonsoft.Json attributes,
 * keeping the server's snake_case keys apart from the C# names.
 */
using System.ComponentModel;
using Newtonsoft.Json;

namespace Garvotor.Sylania.Friends.Infrastructure.Response
{
    public class FriendResponse
    {
        [JsonProperty("id")]
        public long Id;

        [JsonProperty("username")]
        public string Username;

        [JsonProperty("facebook_id", NullValueHandling = NullValueHandling.Ignore)]
        public string FacebookId;

        [JsonProperty("facebook_name", NullValueHandling = NullValueHandling.Ignore)]
        public string FacebookName;

        [JsonProperty("fb_show_name")]
        public bool FacebookShowName;

        [JsonProperty("fb_show_picture")]
        public bool FacebookShowPicture;

        /// <summary>
        /// With Populate, a response that omits this key gets long.MaxValue instead of 0, so a
        /// missing value can be told apart from zero seconds.
        /// </summary>
        [JsonProperty("seconds_since_last_activity", DefaultValueHandling = DefaultValueHandling.Populate)]
        [DefaultValue(long.MaxValue)]
        public long SecondsSinceLastActivity;
    }
}
