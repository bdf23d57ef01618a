/*
 * Each test builds its own prefs folder, a LocalApi whose requests Answer serves, and an
 * HttpAuthenticationGateway over a UnityHttpGateway holding a UnitySessionStore. Calls are driven
 * by FrameLoop.RunUntilSettled, which is capped at ten seconds. Answer routes requests by path
 * suffix and records the device and social bodies it receives, and the asserts read those back.
 * Dispose stops the listener and removes the prefs folder.
 */
using System;
using System.IO;
using Garvotor.Sylania.Authentication.Core.Actions.Messages;
using Garvotor.Sylania.Authentication.Core.Errors;
using Garvotor.Sylania.Authentication.Core.Infrastructure;
using Garvotor.Sylania.Notifications.Infrastructure;
using Garvotor.Sylania.Shared.Infrastructure;
using Functional.Maybe;
using UniRx;
using UnityEngine;
using Xunit;
using Tuple = System.Tuple;

namespace Tests.Accounts
{
    /// <summary>
    /// The authentication gateway over the program's HTTP transport, against a local listener that
    /// answers as the game's API would.
    /// </summary>
    public class AuthenticationGatewayTests : IDisposable
    {
        private readonly string folder = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid().ToString("N"));
        private readonly LocalApi api;
        private readonly UnitySessionStore sessionStore;
        private readonly HttpAuthenticationGateway gateway;
        /// <summary>
        /// Written by Answer and read by the asserts. Being volatile, the write is seen by the test
        /// thread whichever thread Answer runs on.
        /// </summary>
        private volatile string deviceRegistration;
        private volatile string socialAccount;

        public AuthenticationGatewayTests()
        {
            Environment.SetEnvironmentVariable(PlayerPrefs.FolderVariable, folder);
            FrameLoop.Reset();
            api = new LocalApi(Answer);
            sessionStore = new UnitySessionStore();
            gateway = new HttpAuthenticationGateway(api, new UnityHttpGateway(sessionStore));
        }

        [Fact]
        public void AKnownPlayerLogsInAndItsSessionIsKept()
        {
            // The cookie carries a Path attribute, yet the store is expected to keep only
            // "sid=abc", the name=value pair.
            api.NextCookie = "sid=abc; Path=/";
            LoginDetail detail = null;
            gateway.LogInWithEmail("known@example.com", "secret", Maybe<string>.Nothing, "UTC")
                .Subscribe(result => detail = result);
            FrameLoop.RunUntilSettled(TimeSpan.FromSeconds(10));

            Assert.Equal(7, detail.Id);
            Assert.Equal("known", detail.Username);
            Assert.Equal("sid=abc", sessionStore.GetSession());
        }

        [Fact]
        public void AnUnknownEmailIsTheUserNotFoundError()
        {
            Exception error = null;
            gateway.LogInWithEmail("new@example.com", "", Maybe<string>.Nothing, "UTC")
                .Subscribe(_ => { }, failure => error = failure);
            FrameLoop.RunUntilSettled(TimeSpan.FromSeconds(10));

            // Answer gives 400 with code 301 for any login whose body lacks the known email; the
            // gateway should turn that into LoginError with UserNotFound.
            Assert.Equal(LoginErrorReason.UserNotFound, Assert.IsType<LoginError>(error).Result);
        }

        [Fact]
        public void AResetAskedAgainTooSoonIsReportedAsRecentlyReset()
        {
            var recentlyReset = false;
            gateway.ResetPassword("known@example.com")
                .Subscribe(result => result.IfRecentlyRestarted(() => recentlyReset = true));
            FrameLoop.RunUntilSettled(TimeSpan.FromSeconds(10));

            Assert.True(recentlyReset);
        }

        [Fact]
        public void ThePushTokenIsRegisteredAsTheDevicesNotificationId()
        {
            var pushNotifications = new AndroidPushNotifications();
            pushNotifications.Register().Subscribe(token => gateway.RegisterDevice(token).Subscribe());
            // Five frames let Register produce the token and start the registration;
            // RunUntilSettled then waits for the request to the device route.
            FrameLoop.RunFrames(5);
            FrameLoop.RunUntilSettled(TimeSpan.FromSeconds(10));

            // The registration body must carry the token under notification_id.
            Assert.Contains("\"notification_id\":\"" + pushNotifications.GetRegistrationData().Value + "\"", deviceRegistration);
        }

        [Fact]
        public void AFacebookAccountIsLinkedWithItsSignInAndUnlinkedAgain()
        {
            FacebookLoginResult login = null;
            new HttpFacebookGateway().LogIn().Subscribe(result => login = result);
            FrameLoop.RunFrames(5);
            SocialLinkResult linked = null;
            var linkInfo = new SocialAccountLinkInfo(Maybe<string>.Nothing, login.userId, login.accessToken, login.fullName);
            gateway.SocialLink(linkInfo, Maybe<string>.Nothing).Subscribe(result => linked = result);
            FrameLoop.RunUntilSettled(TimeSpan.FromSeconds(10));
            // A PUT to the social route stores its body, so this proves the access token was sent.
            Assert.Contains("\"access_token\":\"" + login.accessToken + "\"", socialAccount);

            var unlinked = false;
            gateway.SocialUnlink().Subscribe(_ => unlinked = true);
            FrameLoop.RunUntilSettled(TimeSpan.FromSeconds(10));

            Assert.Equal("known@example.com", linked.Email);
            Assert.True(unlinked);
            // Any method other than PUT on the social route sets socialAccount to null, so null
            // here shows the unlink request reached /users/7/social.
            Assert.Null(socialAccount);
        }

        private System.Tuple<int, string> Answer(string method, string path, string body)
        {
            // The known-email check must come before the general login check, or every login would
            // get the 400.
            if (path.EndsWith("/users/login") && body.Contains("known@example.com"))
            {
                return Tuple.Create(200, "{\"id\":7,\"username\":\"known\",\"has_pass\":true}");
            }
            if (path.EndsWith("/users/login"))
            {
                return Tuple.Create(400, "{\"code\":301}");
            }
            if (path.EndsWith("/users/7/social"))
            {
                // The link and the unlink both get the same 200 body, which is where linked.Email
                // comes from.
                socialAccount = method == "PUT" ? body : null;
                return Tuple.Create(200, "{\"id\":7,\"username\":\"known\",\"email\":\"known@example.com\"}");
            }
            if (path.EndsWith("/users/7/device"))
            {
                deviceRegistration = body;
                return Tuple.Create(200, "{}");
            }
            // Any other route gets 400 with code 0, as a password reset does.
            return Tuple.Create(400, "{\"code\":0}");
        }

        public void Dispose()
        {
            api.Dispose();
            Environment.SetEnvironmentVariable(PlayerPrefs.FolderVariable, null);
            if (Directory.Exists(folder))
            {
                Directory.Delete(folder, true);
            }
        }
    }
}
