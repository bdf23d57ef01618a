/*
 * Stores the logged user's id, password, name and location as static state that AlmeNix writes.
 */
using Almenix.Core.Actions.Geolocation;
using Functional.Maybe;

namespace Almenix.Core.Configurations
{
    public static class UserConfigurations
    {
        public static string LoggedUserId { get; set; }
        public static string LoggedUserPassword { get; set; }
        public static string LoggedUsername { get; set; }
        public static Maybe<LocationInfo> LoggedUserLocation { get; set; }

        /// <summary>
        /// True only when both id and password are non-empty; once AlmeNix.OnLogout nulls them, it
        /// returns false.
        /// </summary>
        public static bool HasCredentials()
        {
            return !string.IsNullOrEmpty(LoggedUserId) && !string.IsNullOrEmpty(LoggedUserPassword);
        }
    }
}
