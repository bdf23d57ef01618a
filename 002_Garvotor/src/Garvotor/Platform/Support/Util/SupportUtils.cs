/*
 * Builds support-board URLs that carry the caller's app and device details as a query string. The
 * two public builders differ only in the base they pass to BuildUrl: the support URL uses the
 * board base as given, while the contact form URL appends the contact form path to it. BuildUrl
 * escapes that base, asks BuildUrlParameters for the query, and joins the two. Every value in the
 * query goes through EscapeValue first. The class keeps no state, so its methods can be called in
 * any order.
 */
namespace Garvotor.Platform.Support.Util {
    public class SupportUtils {
        /// <summary>
        /// Returns the board base itself with the query attached, so the link opens the board's
        /// root page with the user's details appended.
        /// </summary>
        public static string BuildSupportUrl(string boardBaseURL,
                                             string application,
                                             string gameVersion,
                                             string userId,
                                             string userName,
                                             string userEmail,
                                             string userLanguage,
                                             string userPlatform,
                                             string userDevice,
                                             string userOsVersion,
                                             string userConnectionType,
                                             string userCarrier) {
            return BuildUrl(boardBaseURL,
                            application,
                            gameVersion,
                            userId,
                            userName,
                            userEmail,
                            userLanguage,
                            userPlatform,
                            userDevice,
                            userOsVersion,
                            userConnectionType,
                            userCarrier);
        }

        /// <summary>
        /// The path is added before any escaping happens. A base that already ends in "/" therefore
        /// gives "//customer/portal/emails/new" in the result.
        /// </summary>
        public static string BuildContactFormUrl(string boardBaseURL,
                                                 string application,
                                                 string gameVersion,
                                                 string userId,
                                                 string userName,
                                                 string userEmail,
                                                 string userLanguage,
                                                 string userPlatform,
                                                 string userDevice,
                                                 string userOsVersion,
                                                 string userConnectionType,
                                                 string userCarrier) {
            return BuildUrl(boardBaseURL + "/customer/portal/emails/new",
                            application,
                            gameVersion,
                            userId,
                            userName,
                            userEmail,
                            userLanguage,
                            userPlatform,
                            userDevice,
                            userOsVersion,
                            userConnectionType,
                            userCarrier);
        }

        /// <summary>
        /// The result is the base followed directly by the query, and the query always starts with
        /// '?'. A base that already has a query of its own ends up with a second '?'.
        /// </summary>
        private static string BuildUrl(string boardURL,
                                       string application,
                                       string gameVersion,
                                       string userId,
                                       string userName,
                                       string userEmail,
                                       string userLanguage,
                                       string userPlatform,
                                       string userDevice,
                                       string userOsVersion,
                                       string userConnectionType,
                                       string userCarrier) {
            var parameters = BuildUrlParameters(application,
                                                gameVersion,
                                                userId,
                                                userName,
                                                userEmail,
                                                userLanguage,
                                                userPlatform,
                                                userDevice,
                                                userOsVersion,
                                                userConnectionType,
                                                userCarrier);
            // EscapeUriString leaves characters such as ':', '/' and '?' in the base unchanged.
            // The values, by contrast, go through EscapeDataString, which does escape them, so a
            // value like "a&b" stays inside one parameter as "a%26b" and doesn't start a new one.
            return System.Uri.EscapeUriString(boardURL) + parameters;
        }

        private static string BuildUrlParameters(string application,
                                                 string gameVersion,
                                                 string userId,
                                                 string userName,
                                                 string userEmail,
                                                 string userLanguage,
                                                 string userPlatform,
                                                 string userDevice,
                                                 string userOsVersion,
                                                 string userConnectionType,
                                                 string userCarrier) {

            // Placeholders {0} to {10} match the eleven arguments below by position, so a new
            // field needs a placeholder and an argument in the same slot. The trailing b_id=0 is
            // fixed text and takes no argument. If every value is null, the result is
            // "?application=&game_version=&...&carrier=&b_id=0".
            var formatUrl = "?application={0}&game_version={1}&user_id={2}&username={3}&email={4}&language={5}&platform={6}&device={7}&os_version={8}&connection_type={9}&carrier={10}&b_id=0";

            var parametersURL = string.Format(formatUrl,
                                              EscapeValue(application),
                                              EscapeValue(gameVersion),
                                              EscapeValue(userId),
                                              EscapeValue(userName),
                                              EscapeValue(userEmail),
                                              EscapeValue(userLanguage),
                                              EscapeValue(userPlatform),
                                              EscapeValue(userDevice),
                                              EscapeValue(userOsVersion),
                                              EscapeValue(userConnectionType),
                                              EscapeValue(userCarrier));
            // EscapeDataString turns characters such as spaces into escapes, so a user name "Ann
            // Lee" is sent as "Ann%20Lee".
            return parametersURL;
        }

        /// <summary>
        /// A null value becomes an empty string instead of reaching EscapeDataString, which would
        /// throw. A missing field therefore still shows up as a key with no value, e.g.
        /// "email=&amp;".
        /// </summary>
        private static string EscapeValue(string value) {
            return value == null ? string.Empty : System.Uri.EscapeDataString(value);
        }
    }
}
