using System;
using System.IO;
using Functional.Maybe;
using Garvotor.Sylania.Authentication.Core.Actions.Messages;
using Garvotor.Sylania.Authentication.Core.Infrastructure;
using Garvotor.Sylania.Shared.Infrastructure;
using Tests.Accounts;
using UniRx;
using UnityEngine;
using ApiServer = GameServer.ApiServer;
using static Tests.Helpers;

namespace Tests.GameServer
{
    /// <summary>
    /// The game server stand-in on a free port, the game pointed at it by the api_environment setting of an RC build,
    /// its PlayerPrefs in a folder of the test's.
    /// </summary>
    public abstract class AgainstGameServer : IDisposable
    {
        private readonly string version = Environment.GetEnvironmentVariable(Application.VersionVariable);
        private readonly ApiServer server = new ApiServer(FreePort());

        protected AgainstGameServer()
        {
            Environment.SetEnvironmentVariable(PlayerPrefs.FolderVariable, Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid().ToString("N")));
            Environment.SetEnvironmentVariable(Application.VersionVariable, "1.0.0-RC1");
            FrameLoop.Reset();
            server.Start();
            new ApiEnvironments().UseCustom(server.ApiAddress);
        }

        public void Dispose()
        {
            server.Dispose();
            Environment.SetEnvironmentVariable(Application.VersionVariable, version);
        }

        private protected static LocalUrlResolver Resolver(LoggedPlayer player) => new LocalUrlResolver(new ApiEnvironments(), player);

        /// <summary>A new player signed up by email, its answer waited for within the given seconds.</summary>
        private protected static LoggedPlayer SignUp(UnityHttpGateway http, string name, int seconds = 10)
        {
            RegisteredUserDetail registered = null;
            new HttpAuthenticationGateway(Resolver(new LoggedPlayer(0, "nobody")), http)
                .RegisterEmailUser(name + "@example.com", "UTC", Maybe<string>.Nothing).Subscribe(result => registered = result);
            FrameLoop.RunUntilSettled(TimeSpan.FromSeconds(seconds));
            return new LoggedPlayer(registered.Id, name);
        }
    }
}
