/*
 * Supplies the fixed user property names that EventTagger.With passes to each tagger it wires up.
 * Each name is a snake case string, so all taggers agree on one spelling when they read the user's
 * properties.
 */
namespace Garvotor.Analytics.User
{
    /// <summary>
    /// The user property names the game's metrics set (snake case), handed to every tagger.
    /// </summary>
    public class DefaultUserPropertyKeys : IUserPropertyKeys
    {
        /// <summary>
        /// Changing a string here renames the property for every tagger that reads it through these
        /// keys, while values already stored under the old name stay under that name.
        /// </summary>
        public string USERNAME { get { return "username"; } }
        public string AGE { get { return "age"; } }
        public string GENDER { get { return "gender"; } }
        public string EMAIL { get { return "email"; } }
        public string IS_SOCIAL { get { return "is_social"; } }
        public string IS_BUYER { get { return "is_buyer"; } }
        public string JOIN_DATE { get { return "join_date"; } }
        public string DAYS_SINCE_JOIN { get { return "days_since_join"; } }
        public string DAYS_SINCE_INSTALL { get { return "days_since_install"; } }
        public string REGISTRATION_TYPE { get { return "registration_type"; } }
        public string APPSFLYER_MEDIA_SOURCE { get { return "appsflyer_media_source"; } }
        public string IS_PRO { get { return "is_pro"; } }
        public string AB_TEST_GROUP { get { return "ab_test_group"; } }
        public string TAGS { get { return "tags"; } }
        public string MOD_1000 { get { return "mod_1000"; } }
        public string COINS_BALANCE { get { return "coins_balance"; } }
        public string GEMS_BALANCE { get { return "gems_balance"; } }
        public string TUTORIAL_FINISHED { get { return "tutorial_finished"; } }
        public string LEVEL { get { return "level"; } }
        public string LANGUAGE_DEVICE { get { return "language_device"; } }
        public string LANGUAGE_APP { get { return "language_app"; } }
    }
}
