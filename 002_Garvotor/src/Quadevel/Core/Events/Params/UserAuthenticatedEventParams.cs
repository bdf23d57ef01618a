/*
 * Carries whether the user is authenticated as a "Yes" or "No" string, fixed by one of two
 * factories.
 */
namespace Quadevel.Core.Events.Params
{
    public class UserAuthenticatedEventParams
    {
        private const string AuthenticatedValue = "Yes";
        private const string NotAuthenticatedValue = "No";

        private readonly string authenticated;

        private UserAuthenticatedEventParams(string authenticated)
        {
            this.authenticated = authenticated;
        }

        public static UserAuthenticatedEventParams GetUserIsAuthenticatedParam()
        {
            return new UserAuthenticatedEventParams(AuthenticatedValue);
        }

        public static UserAuthenticatedEventParams GetUserIsNotAuthenticatedParam()
        {
            return new UserAuthenticatedEventParams(NotAuthenticatedValue);
        }

        public override string ToString()
        {
            // This is the only member that exposes the stored value, for example
            // "[UserAuthenticatedEventParams authenticated='Yes']".
            return string.Format("[UserAuthenticatedEventParams authenticated='{0}']", authenticated);
        }
    }
}
