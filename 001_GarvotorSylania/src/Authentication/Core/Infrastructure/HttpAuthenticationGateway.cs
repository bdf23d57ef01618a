/*
 * Implements the authentication gateway over HTTP: each method builds a request object, sends it
 * through the shared HTTP gateway and maps the reply body to a domain result or to Unit. Register,
 * login, social login, refresh, social account check and password reset go to the users collection
 * URL. Device, logout and social link calls go to the current user's base URL. Every request that
 * carries a device block builds it through the same helper from Unity's platform and system info.
 */
using System;
using Garvotor.HTTP;
using Garvotor.Sylania.Authentication.Core.Actions.Messages;
using Garvotor.Sylania.Authentication.Core.Domain;
using Garvotor.Sylania.Authentication.Core.Infrastructure.Request;
using Garvotor.Sylania.Authentication.Core.Infrastructure.Response;
using Garvotor.Sylania.Shared.Core;
using Functional.Maybe;
using Newtonsoft.Json;
using UniRx;
using UnityEngine;

namespace Garvotor.Sylania.Authentication.Core.Infrastructure
{
    /// <summary>
    /// The authentication endpoints of the game's API, under the users resource. A 400 reply to a
    /// login carries the server's code, which becomes a LoginError; a 400 reply to a password reset
    /// means one was sent recently.
    /// </summary>
    public class HttpAuthenticationGateway : AuthenticationGateway
    {
        /// <summary>
        /// HTTP status that the login and password reset calls intercept with CatchHttpError.
        /// </summary>
        private const int BadRequestCode = 400;

        private readonly UrlResolver urlResolver;
        private readonly HttpGateway httpGateway;

        public HttpAuthenticationGateway(UrlResolver urlResolver, HttpGateway httpGateway)
        {
            this.urlResolver = urlResolver;
            this.httpGateway = httpGateway;
        }

        public IObservable<RegisteredUserDetail> RegisterEmailUser(string email, string timeZoneId,
            Maybe<string> pushNotificationsId)
        {
            var request = new RegisterEmailRequest
            {
                email = email, deviceRequest = DeviceRequest(pushNotificationsId), timeZoneId = timeZoneId
            };
            return httpGateway.Post(UsersUrl(), request)
                .Select(response => RegisterUserResponse.Deserialize(response.Body).GetRegisteredDetail());
        }

        public IObservable<LoginDetail> LogInWithEmail(string email, string password, Maybe<string> pushNotificationsId,
            string timeZoneId)
        {
            var request = new LoginRequest
            {
                email = email,
                password = string.IsNullOrEmpty(password) ? null : password,
                deviceRequest = DeviceRequest(pushNotificationsId),
                timeZoneId = timeZoneId
            };
            // On a 400, the error body is parsed into a LoginError and emitted through
            // Observable.Throw, so subscribers get a domain error and not the raw HTTP failure.
            return httpGateway.Post(UsersUrl() + "/login", request)
                .Select(response => LoginResponse.Deserialize(response.Body).GetLoginDetail())
                .CatchHttpError(BadRequestCode,
                    error => Observable.Throw<LoginDetail>(LoginErrorResponse.Deserialize(error.Body).GetLoginError()));
        }

        public IObservable<Unit> RegisterDevice(string pushNotificationsId)
        {
            return httpGateway.Put(urlResolver.UserBaseUrl() + "/device", DeviceRequest(pushNotificationsId.ToMaybe()))
                .AsUnitObservable();
        }

        public IObservable<SocialLoginResult> DoSocialLogin(Maybe<string> email, string facebookUserId, string language,
            string facebookToken, Maybe<string> pushNotificationsId, string timeZoneId)
        {
            // A missing email becomes null in the request through OrElseDefault.
            var request = new FacebookLoginRequest(email.OrElseDefault(), facebookUserId, language, facebookToken,
                DeviceRequest(pushNotificationsId), timeZoneId);
            // The reply reuses the registration response shape; only the id, email, username and
            // new-user flag go into the result.
            return httpGateway.Post(UsersUrl() + "/social-login", request)
                .Select(response => RegisterUserResponse.Deserialize(response.Body))
                .Select(user => new SocialLoginResult(user.Id, user.Email, user.Username, user.IsNewUser));
        }

        public IObservable<Unit> RefreshToken(string username, Maybe<string> pushNotificationsId, string timeZoneId)
        {
            // Refresh reuses the login request, with a username in place of the email and
            // password.
            var request = new LoginRequest
            {
                username = username, deviceRequest = DeviceRequest(pushNotificationsId), timeZoneId = timeZoneId
            };
            return httpGateway.Post(UsersUrl() + "/refresh", request).AsUnitObservable();
        }

        public IObservable<Unit> LogOut(Maybe<string> pushNotificationsId)
        {
            return httpGateway.Post(urlResolver.UserBaseUrl() + "/logout", DeviceRequest(pushNotificationsId))
                .AsUnitObservable();
        }

        public IObservable<Maybe<string>> CheckSocialAccount(string loginResultUserId, string facebook, string accessToken)
        {
            // A reply with no email becomes Nothing through ToMaybe.
            return httpGateway.Post(UsersUrl() + "/social-account",
                    new CheckSocialAccountRequest(loginResultUserId, facebook, accessToken))
                .Select(response => CheckSocialAccountResponse.Deserialize(response.Body).Email.ToMaybe());
        }

        public IObservable<SocialLinkResult> SocialLink(SocialAccountLinkInfo socialInfo, Maybe<string> pushNotificationsId)
        {
            // The provider name is fixed to "facebook" here, while CheckSocialAccount takes it as
            // an argument.
            var request = new LinkAccountRequest(DeviceRequest(pushNotificationsId), socialInfo.SocialId,
                socialInfo.AccessToken, "facebook");
            return httpGateway.Put(urlResolver.UserBaseUrl() + "/social", request)
                .Select(response => LinkResponse.Deserialize(response.Body))
                .Select(link => new SocialLinkResult(link.id, link.email, link.userName));
        }

        public IObservable<Unit> SocialUnlink()
        {
            return httpGateway.Delete(urlResolver.UserBaseUrl() + "/social").AsUnitObservable();
        }

        public IObservable<ResetPasswordResult> ResetPassword(string email)
        {
            // The reset body reuses the registration request with only the email set. The 400
            // catch comes after the success mapping and turns a rejected reset into a
            // RecentlyReseted result, not an error.
            return httpGateway.Post(UsersUrl() + "/password-reset", new RegisterEmailRequest { email = email })
                .Select(_ => ResetPasswordResult.Success())
                .CatchHttpError(BadRequestCode, _ => Observable.Return(ResetPasswordResult.RecentlyReseted()));
        }

        /// <summary>
        /// Takes the id from the last path segment of the user base URL: a URL ending in "/42"
        /// gives 42, and a trailing slash leaves an empty segment, so TryParse fails and Nothing is
        /// returned.
        /// </summary>
        public Maybe<long> CurrentUserId()
        {
            try
            {
                var userUrl = urlResolver.UserBaseUrl();
                long id;
                // With no slash, LastIndexOf gives -1, so the +1 makes the whole URL the text to
                // parse.
                return long.TryParse(userUrl.Substring(userUrl.LastIndexOf('/') + 1), out id)
                    ? id.ToMaybe()
                    : Maybe<long>.Nothing;
            }
            catch (Exception)
            {
                return Maybe<long>.Nothing;
            }
        }

        private string UsersUrl()
        {
            // BaseUrl is joined with no separator, so it must end in a slash for the path to read
            // ".../users".
            return urlResolver.BaseUrl + "users";
        }

        private static RegisterDeviceRequest DeviceRequest(Maybe<string> pushNotificationsId)
        {
            // accountType is "ios" only on the iPhone player and "android" on every other
            // platform, the editor included. courierServiceType is "fcm" only when a push id is
            // present; otherwise it and notificationId are both null.
            return new RegisterDeviceRequest
            {
                accountType = Application.platform == RuntimePlatform.IPhonePlayer ? "ios" : "android",
                courierServiceType = pushNotificationsId.HasValue ? "fcm" : null,
                device = SystemInfo.deviceModel,
                installationId = SystemInfo.deviceUniqueIdentifier,
                notificationId = pushNotificationsId.OrElseDefault()
            };
        }
    }
}
