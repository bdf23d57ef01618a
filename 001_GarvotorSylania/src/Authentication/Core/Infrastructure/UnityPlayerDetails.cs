/*
 * Stores the signed-in player's identity and profile in Unity PlayerPrefs and reads them back,
 * while two Facebook visibility toggles live in a separate SettingsRepository. Save and
 * UpdateProfile write the profile fields, and GetProfile rebuilds a UserProfile from those same
 * keys. GetId and GetProfile both treat the stored user id as the sign that a player is saved.
 * Boolean flags are stored as 1 or 0, so a missing key reads as false. The A/B testing tag is kept
 * as JSON unless a debug toggle substitutes a fake tag, and Reset removes the identity keys and
 * flushes PlayerPrefs to disk.
 */
using Garvotor.Sylania.ABTesting.Core.Actions.Messages;
using Garvotor.Sylania.Shared.Core;
using Garvotor.Sylania.Shared.Core.Factories;
using Garvotor.Sylania.Shared.UnityDelivery;
using Functional.Maybe;
using Newtonsoft.Json;
using UnityEngine;
using Garvotor.Sylania.PlayerSettings.Core;

namespace Garvotor.Sylania.Authentication.Core.Infrastructure
{
    public class UnityPlayerDetails : PlayerDetails
    {
        /// <summary>
        /// PlayerPrefs stores no bools, so flags are written as these integers; readers compare
        /// against 1, so any other stored value reads as false.
        /// </summary>
        private const int False = 0;
        private const int True = 1;
        /// <summary>
        /// Holds the two Facebook visibility toggles, which SetProfile writes and CreteUserProfile
        /// reads back instead of keeping them in PlayerPrefs.
        /// </summary>
        private readonly SettingsRepository settings;
        private const string ABTestingTagKey = "ab_testing_tag";
        private const string PointsLimitModal = "crowns_limit_modal";
        private const string UserIdKey = "user_id";
        private const string UsernameKey = "user_name";
        private const string FacebookIdKey = "facebook_id";
        private const string UserEmailKey = "playerDetails/email";
        private const string FacebookNameKey = "playerDetails/facebook_name";
        private const string JoinDateKey = "playerDetails/join_date";
        private const string DaysSinceJoinKey = "playerDetails/days_since_join";
        private const string HasPasswordKey = "playerDetails/hasPassword";
        private const string HasTeamKey = "playerDetails/hasTeam";
        private const string IsVipKey = "playerDetails/isVip";
        private const string TermsAndConditionsShownKey = "playerDetails/termsAndConditionsShown";
        /// <summary>
        /// Fallback that GetProfile returns when the join date key was never written.
        /// </summary>
        private const string DefaultJoinDate = "11/28/2018 13:26:07 EST";

        public UnityPlayerDetails(SettingsRepository settings)
        {
            this.settings = settings;
        }
        public Maybe<long> GetId()
        {
            // The id is stored as a string and parsed back with long.Parse, so a stored value that
            // is not a valid long throws here instead of returning Nothing.
            return !PlayerPrefs.HasKey(UserIdKey) ? Maybe<long>.Nothing : long.Parse(PlayerPrefs.GetString(UserIdKey)).ToMaybe();
        }

        public void Save(long id, string email, UserProfile profile)
        {
            // GetId and GetProfile test for the presence of this key, so once it is written the
            // player counts as saved even if later keys were never set.
            PlayerPrefs.SetString(UserIdKey, id.ToString());
            PlayerPrefs.SetString(UserEmailKey, email);
            SetProfile(profile);
        }

        private void SetProfile(UserProfile profile)
        {
            PlayerPrefs.SetString(UsernameKey, profile.Username);
            PlayerPrefs.SetString(FacebookNameKey, profile.FacebookName);
            PlayerPrefs.SetString(FacebookIdKey, profile.FacebookId);
            // Days since join is kept as an int and the join date as a raw string; GetProfile
            // restores them with defaults of 0 and DefaultJoinDate.
            PlayerPrefs.SetInt(DaysSinceJoinKey, profile.DaysSinceJoin);
            PlayerPrefs.SetString(JoinDateKey, profile.JoinDate);
            // These choices go to the settings repository rather than PlayerPrefs, so Reset does
            // not clear them.
            settings.Set(ToggleProperty.ShowMyFacebookPicture, profile.ShowFacebookPicture);
            settings.Set(ToggleProperty.ShowMyFacebookName, profile.ShowFacebookName);
        }

        /// <summary>
        /// Removes the identity, profile, password-flag, A/B-tag and modal keys and resets tutorial
        /// state; the team, VIP and terms-shown flags and the settings toggles are not among them,
        /// so they survive a reset.
        /// </summary>
        public void Reset()
        {
            PlayerPrefs.DeleteKey(UserIdKey);
            PlayerPrefs.DeleteKey(UsernameKey);
            PlayerPrefs.DeleteKey(FacebookIdKey);
            PlayerPrefs.DeleteKey(UserEmailKey);
            PlayerPrefs.DeleteKey(FacebookNameKey);
            PlayerPrefs.DeleteKey(JoinDateKey);
            PlayerPrefs.DeleteKey(DaysSinceJoinKey);
            PlayerPrefs.DeleteKey(HasPasswordKey);
            PlayerPrefs.DeleteKey(ABTestingTagKey);
            PlayerPrefs.DeleteKey(PointsLimitModal);
            UnityInfrastructureFactory.TutorialRepository().Reset();

            // Writes PlayerPrefs to disk at once; the setters in this class do not call Save, so
            // their writes depend on Unity saving PlayerPrefs when the application quits.
            PlayerPrefs.Save();
        }

        public Maybe<UserProfile> GetProfile()
        {
            // Only the user id decides whether a profile exists; every other key falls back to a
            // default, so a missing Facebook id reads as an empty string and yields a non-Facebook
            // profile.
            if (!PlayerPrefs.HasKey(UserIdKey))
            {
                return Maybe<UserProfile>.Nothing;
            }

            var facebookId = PlayerPrefs.GetString(FacebookIdKey);
            var facebookName = PlayerPrefs.GetString(FacebookNameKey);
            var username = PlayerPrefs.GetString(UsernameKey);
            var userId = long.Parse(PlayerPrefs.GetString(UserIdKey));
            var daysSinceJoin = PlayerPrefs.GetInt(DaysSinceJoinKey, 0);
            var joinDate = PlayerPrefs.GetString(JoinDateKey, DefaultJoinDate);

            var profile = CreteUserProfile(facebookId, userId, username, facebookName, daysSinceJoin, joinDate);

            return profile.ToMaybe();
        }

        private UserProfile CreteUserProfile(string facebookId, long userId, string username, string facebookName, int daysSinceJoin, string joinDate)
        {
            UserProfile userProfile;

            // An empty Facebook id selects NotFromFacebook, so the Facebook name stored for such a
            // player is not used.
            if (facebookId == string.Empty)
            {
                userProfile = UserProfile.NotFromFacebook(userId, username, 0);
            }
            else
            {
                // The Facebook visibility flags come from the settings repository, not from
                // PlayerPrefs.
                userProfile = UserProfile.FromFacebook(userId, username, 0, facebookId, facebookName,
                    settings.Get(ToggleProperty.ShowMyFacebookPicture), settings.Get(ToggleProperty.ShowMyFacebookName));
            }

            userProfile.SetDaysSinceJoin(daysSinceJoin)
                .SetJoinDate(joinDate);
            return userProfile;
        }

        public void UpdateProfile(UserProfile profile)
        {
            SetProfile(profile);
        }

        public string GetEmail()
        {
            return PlayerPrefs.GetString(UserEmailKey, string.Empty);
        }

        public virtual bool IsSocial()
        {
            // With no saved profile this gives false, so a logged-out player is never social.
            return GetProfile().Select(profile => profile.IsFromFacebook).OrElse(false);
        }

        public bool HasPassword()
        {
            return PlayerPrefs.GetInt(HasPasswordKey, 0) == 1;
        }

        public bool HasTeam()
        {
            return PlayerPrefs.GetInt(HasTeamKey, 0) == 1;
        }

        public bool IsVip()
        {
            return PlayerPrefs.GetInt(IsVipKey, 0) == 1;
        }

        public bool TermsAndConditionsShown()
        {
            return PlayerPrefs.GetInt(TermsAndConditionsShownKey, 0) == 1;
        }

        public void UpdateUserAccount(string userName)
        {
            PlayerPrefs.SetString(UsernameKey, userName);
        }

        public Maybe<ExperimentTag> GetABTestingTag()
        {
            // While the debug toggle supplies a fake tag, the stored tag is bypassed for reads.
            if (InfrastructureFactory.DebugToggles().UsingFakeTag())
            {
                return InfrastructureFactory.DebugToggles().GetFakeTag();
            }

            return PlayerPrefs.HasKey(ABTestingTagKey)
                ? PlayerPrefs.GetString(ABTestingTagKey).ToMaybe().Select(JsonConvert.DeserializeObject<ExperimentTag>)
                : Maybe<ExperimentTag>.Nothing;
        }

        public void SetABTestingTag(Maybe<ExperimentTag> experimentTag)
        {
            // While a fake tag is in use, writes are dropped and any stored tag stays as it was.
            if (InfrastructureFactory.DebugToggles().UsingFakeTag())
            {
                return;
            }

            // A present tag overwrites the stored JSON; Nothing deletes the key, so a later
            // GetABTestingTag returns Nothing.
            experimentTag.Do(tag => { PlayerPrefs.SetString(ABTestingTagKey, JsonConvert.SerializeObject(tag)); })
                .DoWhenAbsent(() => { PlayerPrefs.DeleteKey(ABTestingTagKey); });
        }

        public void SetHasPassword(bool hasPassword)
        {
            PlayerPrefs.SetInt(HasPasswordKey, hasPassword ? True : False);
        }

        public void SetHasTeam(bool hasTeam)
        {
            PlayerPrefs.SetInt(HasTeamKey, hasTeam ? True : False);
        }

        public void SetIsVip(bool isVip)
        {
            PlayerPrefs.SetInt(IsVipKey, isVip ? True : False);
        }

        public void SetTermsAndConditionsShown(bool shown)
        {
            PlayerPrefs.SetInt(TermsAndConditionsShownKey, shown ? True : False);
        }
    }
}
