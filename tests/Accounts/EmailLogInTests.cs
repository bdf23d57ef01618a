using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Garvotor.Sylania.Authentication.Core.Actions.Messages;
using Garvotor.Sylania.Authentication.Core.Errors;
using Garvotor.Sylania.Authentication.Core.Infrastructure;
using Garvotor.Sylania.Shared.Core;
using Garvotor.Sylania.Shared.Infrastructure;
using Functional.Maybe;
using UniRx;
using UnityEngine;
using Xunit;

namespace Tests.Accounts
{
    /// <summary>
    /// The authentication gateway over the program's HTTP transport, against a listener on this
    /// machine that answers as the game's API would.
    /// </summary>
    public class EmailLogInTests : IDisposable
    {
        private readonly string folder = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid().ToString("N"));
        private readonly HttpListener listener = new HttpListener();
        private readonly string baseUrl;
        private readonly UnitySessionStore sessionStore;
        private readonly HttpAuthenticationGateway gateway;

        public EmailLogInTests()
        {
            Environment.SetEnvironmentVariable(PlayerPrefs.FolderVariable, folder);
            FrameLoop.Reset();
            baseUrl = "http://127.0.0.1:" + FreePort() + "/";
            listener.Prefixes.Add(baseUrl);
            listener.Start();
            new Thread(Answer) { IsBackground = true }.Start();
            sessionStore = new UnitySessionStore();
            gateway = new HttpAuthenticationGateway(new ListenerUrls(baseUrl), new UnityHttpGateway(sessionStore));
        }

        [Fact]
        public void AKnownPlayerLogsInAndItsSessionIsKept()
        {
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

        private void Answer()
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = listener.GetContext();
                }
                catch (Exception)
                {
                    return;
                }
                var body = new StreamReader(context.Request.InputStream).ReadToEnd();
                var path = context.Request.Url.AbsolutePath;
                if (path.EndsWith("/users/login") && body.Contains("known@example.com"))
                {
                    context.Response.AddHeader("Set-Cookie", "sid=abc; Path=/");
                    Reply(context, 200, "{\"id\":7,\"username\":\"known\",\"has_pass\":true}");
                }
                else if (path.EndsWith("/users/login"))
                {
                    Reply(context, 400, "{\"code\":301}");
                }
                else
                {
                    Reply(context, 400, "{\"code\":0}");
                }
            }
        }

        private static void Reply(HttpListenerContext context, int status, string json)
        {
            var bytes = Encoding.UTF8.GetBytes(json);
            context.Response.StatusCode = status;
            context.Response.ContentType = "application/json";
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            context.Response.Close();
        }

        private static int FreePort()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            var port = ((IPEndPoint) probe.LocalEndpoint).Port;
            probe.Stop();
            return port;
        }

        public void Dispose()
        {
            listener.Close();
            Environment.SetEnvironmentVariable(PlayerPrefs.FolderVariable, null);
            if (Directory.Exists(folder))
            {
                Directory.Delete(folder, true);
            }
        }

        private class ListenerUrls : UrlResolver
        {
            public ListenerUrls(string baseUrl)
            {
                BaseUrl = baseUrl + "sylania/";
            }

            public string BaseUrl { get; private set; }

            public string UserBaseUrl()
            {
                return BaseUrl + "users/7";
            }

            public string GameBaseUrl() => UserBaseUrl() + "/games";
            public string GameBaseUrl(long gameId) => GameBaseUrl() + "/" + gameId;
            public string GameV3BaseUrl() => UserBaseUrl() + "/v3/games";
            public string GameV4BaseUrl() => UserBaseUrl() + "/v4/games";
            public string GameV3BaseUrl(long gameId) => GameV3BaseUrl() + "/" + gameId;
            public string GameV4BaseUrl(long gameId) => GameV4BaseUrl() + "/" + gameId;
        }
    }
}
