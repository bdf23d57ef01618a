/*
 * Lists the reasons a login attempt ends as it does. Each value carries a MetricsName attribute
 * string, and two of the values share the same string.
 */
using Garvotor.Sylania.Shared.Core.Domain;
using Garvotor.Sylania.Shared.Infrastructure;

namespace Garvotor.Sylania.Authentication.Core.Errors
{
    public enum LoginErrorReason
    {
        [MetricsName("with_password")] UserHasPassword,
        [MetricsName("registration")] UserNotFound,
        [MetricsName("")] InvalidPassword,
        [MetricsName("")] UnhandledError,
        [MetricsName("without_password")] UserHasNoPassword
    }
}
