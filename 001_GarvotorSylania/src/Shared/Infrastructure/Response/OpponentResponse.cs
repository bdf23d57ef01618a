/*
 * Maps the opponent JSON to and from UserProfile: From fills the fields from a profile, and
 * GetUserProfile rebuilds one, choosing the Facebook form only when a Facebook id is present.
 */
using System.ComponentModel;
using Functional.Maybe;
using Garvotor.Sylania.Shared.Core;
using Newtonsoft.Json;

namespace Garvotor.Sylania.Shared.Infrastructure.Response
{
    /// <summary>
    /// The other player of a game, duel or invitation as the server sends it. A reply without a
    /// username carries no profile.
    /// </summary>
    public class OpponentResponse
    {
        [JsonProperty("id")]
        public long Id;

        [JsonProperty("username")]
        public string Username;

        /// <summary>
        /// When writing, a null Facebook id or name is left out of the JSON; when reading, a null
        /// is skipped and the field stays null.
        /// </summary>
        [JsonProperty("facebook_id", NullValueHandling = NullValueHandling.Ignore)]
        public string FacebookId;

        [JsonProperty("facebook_name", NullValueHandling = NullValueHandling.Ignore)]
        public string FacebookName;

        [JsonProperty("fb_show_name")]
        public bool FacebookShowName;

        [JsonProperty("fb_show_picture")]
        public bool FacebookShowPicture;

        /// <summary>
        /// A reply without this property reads as long.MaxValue rather than 0.
        /// </summary>
        [JsonProperty("seconds_since_last_activity", DefaultValueHandling = DefaultValueHandling.Populate)]
        [DefaultValue(long.MaxValue)]
        public long SecondsSinceLastActivity;

        public static OpponentResponse From(UserProfile profile)
        {
            // FacebookId is kept only for Facebook profiles, so GetUserProfile on the result picks
            // the same kind of profile; FacebookName is copied either way.
            return new OpponentResponse
            {
                Id = profile.Id,
                Username = profile.CleanUsername,
                FacebookId = profile.IsFromFacebook ? profile.FacebookId : null,
                FacebookName = profile.FacebookName,
                FacebookShowName = profile.ShowFacebookName,
                FacebookShowPicture = profile.ShowFacebookPicture,
                SecondsSinceLastActivity = profile.SecondsSinceLastActivity
            };
        }

        public Maybe<UserProfile> GetUserProfile()
        {
            // Only null means no profile: an empty username still yields one.
            if (Username == null)
            {
                return Maybe<UserProfile>.Nothing;
            }

            // An empty or missing Facebook id gives a plain profile, and the name and show flags
            // are then dropped.
            var profile = string.IsNullOrEmpty(FacebookId)
                ? UserProfile.NotFromFacebook(Id, Username, SecondsSinceLastActivity)
                : UserProfile.FromFacebook(Id, Username, SecondsSinceLastActivity, FacebookId, FacebookName,
                    FacebookShowPicture, FacebookShowName);
            return profile.ToMaybe();
        }
    }
}
