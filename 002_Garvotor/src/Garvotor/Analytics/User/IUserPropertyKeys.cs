/*
 * Supplies the key strings under which each user property is reported. Because it is handed to
 * each tagger through SetUserAnalyticsPropertyKeys, every tagger can receive its own set of names.
 * The keys cover profile, registration and media source, test group, balances, progress and
 * language fields.
 */
namespace Garvotor.Analytics.User
{
    public interface IUserPropertyKeys
    {
         string USERNAME { get; }
         string AGE { get; }
         string GENDER { get; }
         string EMAIL { get; }
         string IS_SOCIAL { get; }
         string IS_BUYER { get; }
         string JOIN_DATE { get; }
         string DAYS_SINCE_JOIN { get; }
         string DAYS_SINCE_INSTALL { get; }
         string REGISTRATION_TYPE { get; }
         string APPSFLYER_MEDIA_SOURCE { get; }
         string IS_PRO { get; }
         string AB_TEST_GROUP { get; }
         string TAGS { get; }
	     string MOD_1000 { get; }
	     string COINS_BALANCE { get; }
	     string GEMS_BALANCE { get; }
	     string TUTORIAL_FINISHED { get; }
	     string LEVEL { get; }
        string LANGUAGE_DEVICE { get; }
        string LANGUAGE_APP { get; }
    }
}
