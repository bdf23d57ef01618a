/*
 * Wires the ELO rating gateway to a real UnityHttpGateway and a LocalHttpServer, then checks both
 * what the server received and what came back. Each test points PlayerPrefs at a fresh temporary
 * folder through an environment variable so the session store starts empty, scripts the server's
 * answers in order, subscribes, and runs the frame loop until it settles. Dispose stops the
 * server, clears the variable and deletes the folder.
 */
using System;
using System.IO;
using Garvotor.Sylania.Authentication.Core.Errors;
using Garvotor.Sylania.Authentication.Core.Infrastructure;
using Garvotor.Sylania.Rating.Infraestructure;
using Garvotor.Sylania.Shared.Core;
using Garvotor.Sylania.Shared.Infrastructure;
using UniRx;
using UnityEngine;
using Xunit;

namespace Tests.Shell
{
    /// <summary>
    /// The game's HTTP transport as a module's gateway uses it: requests go to the URL the resolver gives, carry the
    /// session, and the server's answer comes back parsed, as a handled failure, or as the session error.
    /// </summary>
    public class HttpTransportTests : IDisposable
    {
        private readonly string folder = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid().ToString("N"));
        private readonly LocalHttpServer server = new LocalHttpServer();
        private readonly UnitySessionStore sessionStore;
        private readonly HTTPEloRatingGateway eloGateway;

        public HttpTransportTests()
        {
            Environment.SetEnvironmentVariable(PlayerPrefs.FolderVariable, folder);
            FrameLoop.Reset();
            sessionStore = new UnitySessionStore();
            // The resolver's base already holds "/users/7", so Find's request arrives at
            // "/users/7/v1/elo-rating", as the first test asserts.
            eloGateway = new HTTPEloRatingGateway(new FixedUrlResolver(server.BaseUrl + "/users/7"),
                new UnityHttpGateway(sessionStore));
        }

        [Fact]
        public void ARequestReachesTheServerWithTheSessionAndKeepsTheCookieTheServerSets()
        {
            server.Reply(200, "{\"rating\":{\"score\":1200}}", "sid=abc; Path=/");
            server.Reply(200, "{\"rating\":{\"score\":1215}}");

            Assert.Equal(1200, Run(eloGateway.Find()).Value.Value);
            Assert.Equal(1215, Run(eloGateway.Find()).Value.Value);

            Assert.Equal("GET", server.Requests[0].Method);
            Assert.Equal("/users/7/v1/elo-rating", server.Requests[0].Path);
            // The first request carries no cookie because the store is empty; the Set-Cookie
            // "sid=abc; Path=/" is kept as "sid=abc" without its attributes and sent on the second
            // request.
            Assert.Null(server.Requests[0].Cookie);
            Assert.StartsWith("1|", server.Requests[0].EterAgent);
            Assert.Equal("sid=abc", sessionStore.GetSession());
            Assert.Equal("sid=abc", server.Requests[1].Cookie);
        }

        [Fact]
        public void AnExpiredSessionIsReportedAsInvalidSession()
        {
            server.Reply(403, "");

            Exception error = null;
            eloGateway.Find().Subscribe(_ => { }, e => error = e);
            // A 403 with an empty body reaches the error callback as InvalidSession, not as a
            // plain HTTP failure.
            FrameLoop.RunUntilSettled(TimeSpan.FromSeconds(10));

            Assert.IsType<InvalidSession>(error);
        }

        /// <summary>
        /// Runs one request to completion on the frame loop and returns its last value, or
        /// default(T) if none arrived; an error is wrapped so the failing test shows the cause.
        /// </summary>
        private static T Run<T>(global::UniRx.IObservable<T> request)
        {
            var result = default(T);
            Exception error = null;
            request.Subscribe(value => result = value, e => error = e);
            FrameLoop.RunUntilSettled(TimeSpan.FromSeconds(10));
            if (error != null)
            {
                throw new Exception("The request failed", error);
            }
            return result;
        }

        public void Dispose()
        {
            server.Dispose();
            // Cleared so that later tests in the same process do not read prefs from the folder
            // deleted below.
            Environment.SetEnvironmentVariable(PlayerPrefs.FolderVariable, null);
            if (Directory.Exists(folder))
            {
                Directory.Delete(folder, true);
            }
        }
    }
}
