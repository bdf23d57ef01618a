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
        private volatile string deviceRegistration;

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
            FrameLoop.RunFrames(5);
            FrameLoop.RunUntilSettled(TimeSpan.FromSeconds(10));

            Assert.Contains("\"notification_id\":\"" + pushNotifications.GetRegistrationData().Value + "\"", deviceRegistration);
        }

        private System.Tuple<int, string> Answer(string method, string path, string body)
        {
            if (path.EndsWith("/users/login") && body.Contains("known@example.com"))
            {
                return Tuple.Create(200, "{\"id\":7,\"username\":\"known\",\"has_pass\":true}");
            }
            if (path.EndsWith("/users/login"))
            {
                return Tuple.Create(400, "{\"code\":301}");
            }
            if (path.EndsWith("/users/7/device"))
            {
                deviceRegistration = body;
                return Tuple.Create(200, "{}");
            }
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
