/*
 * Declares the remote authentication calls: email registration and login, Facebook social login,
 * account linking and unlinking, token refresh, device registration, logout and password reset.
 * Each call returns a UniRx observable, so callers subscribe to get the result. An absent push
 * notifications id is passed as an empty Maybe rather than null.
 */
using Garvotor.Sylania.Authentication.Core.Actions.Messages;
using Functional.Maybe;
using UniRx;

namespace Garvotor.Sylania.Authentication.Core.Domain
{
    public interface AuthenticationGateway
    {
        IObservable<RegisteredUserDetail> RegisterEmailUser(string email, string timeZoneId, Maybe<string> pushNotificationsId);

        /// <summary>
        /// The argument order differs from RegisterEmailUser: here the push id comes before the
        /// time zone id. Both are string-based, so swapped arguments still compile.
        /// </summary>
        IObservable<LoginDetail> LogInWithEmail(string email, string password, Maybe<string> pushNotificationsId, string timeZoneId);

        IObservable<Unit> RegisterDevice(string pushNotificationsId);

        IObservable<SocialLoginResult> DoSocialLogin(Maybe<string> email, string facebookUserId, string language,
            string facebookToken, Maybe<string> pushNotificationsId, string timeZoneId);

        IObservable<Unit> RefreshToken(string username, Maybe<string> pushNotificationsId, string timeZoneId);

        IObservable<Unit> LogOut(Maybe<string> pushNotificationsId);

        IObservable<Maybe<string>> CheckSocialAccount(string loginResultUserId, string facebook, string accessToken);

        IObservable<SocialLinkResult> SocialLink(SocialAccountLinkInfo socialInfo, Maybe<string> pushNotificationsId);

        IObservable<Unit> SocialUnlink();

        IObservable<ResetPasswordResult> ResetPassword(string email);

        /// <summary>
        /// This is the only synchronous member. It returns Maybe, so callers must handle an empty
        /// value.
        /// </summary>
        Maybe<long> CurrentUserId();
    }
}
