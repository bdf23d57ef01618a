using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using Functional.Maybe;
using Garvotor.Sylania.Authentication.Core.Actions.Messages;
using Garvotor.Sylania.Authentication.Core.Infrastructure;
using Garvotor.Sylania.Shared.Infrastructure;
using Tests.Accounts;
using UniRx;
using UnityEngine;
using Xunit;
using ApiServer = GameServer.ApiServer;

namespace Tests.GameServer
{
    /// <summary>
    /// The game's authentication gateway against the game server stand-in, the game pointed at it
    /// by the api_environment setting of an RC build.
    /// </summary>
    public class SignUpAndLogInTests : IDisposable
    {
        private readonly string folder = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid().ToString("N"));
        private readonly string version = Environment.GetEnvironmentVariable(Application.VersionVariable);
        private readonly ApiServer server = new ApiServer(FreePort());

        public SignUpAndLogInTests()
        {
            Environment.SetEnvironmentVariable(PlayerPrefs.FolderVariable, folder);
            Environment.SetEnvironmentVariable(Application.VersionVariable, "1.0.0-RC1");
            FrameLoop.Reset();
            server.Start();
            new ApiEnvironments().UseCustom(server.ApiAddress);
        }

        [Fact]
        public void APlayerWhoSignedUpWithAnEmailLogsInWithItAgain()
        {
            var sessionStore = new UnitySessionStore();
            var resolver = new LocalUrlResolver(new ApiEnvironments(), new LoggedPlayer(0, "nobody"));
            var gateway = new HttpAuthenticationGateway(resolver, new UnityHttpGateway(sessionStore));
            RegisteredUserDetail registered = null;
            LoginDetail logged = null;

            gateway.RegisterEmailUser("ann@example.com", "UTC", Maybe<string>.Nothing)
                .Subscribe(result => registered = result);
            FrameLoop.RunUntilSettled(TimeSpan.FromSeconds(10));
            var signUpSession = sessionStore.GetSession();
            gateway.LogInWithEmail("ann@example.com", "", Maybe<string>.Nothing, "UTC")
                .Subscribe(result => logged = result);
            FrameLoop.RunUntilSettled(TimeSpan.FromSeconds(10));

            Assert.Equal(registered.Id, logged.Id);
            Assert.Equal("ann", logged.Username);
            Assert.StartsWith("sid=", sessionStore.GetSession());
            Assert.NotEqual(signUpSession, sessionStore.GetSession());
        }

        public void Dispose()
        {
            server.Dispose();
            Environment.SetEnvironmentVariable(Application.VersionVariable, version);
        }

        private static int FreePort()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            var port = ((IPEndPoint) probe.LocalEndpoint).Port;
            probe.Stop();
            return port;
        }
    }
}
