using System;
using System.Collections.Generic;
using System.IO;
using Functional.Maybe;
using Garvotor.Sylania.Authentication.Core.Infrastructure;
using Garvotor.Sylania.Rating.Core.Actions;
using Garvotor.Sylania.Rating.Core.Domain;
using Garvotor.Sylania.Rating.Core.Services;
using Garvotor.Sylania.Rating.Infraestructure;
using Garvotor.Sylania.Shared.Core.Service;
using Garvotor.Sylania.Shared.Infrastructure;
using Tests.Accounts;
using UniRx;
using UnityEngine;
using Xunit;

namespace Tests.Rating
{
    /// <summary>
    /// The player's Elo rating as the home screen finds it (Context's FindPlayerEloRating over the HTTP gateway and
    /// the EloRatingService the header and battles read): the rating kept on the device first, then the server's,
    /// which is kept and reported as the player's Elo balance.
    /// </summary>
    public class EloRatingTests : IDisposable
    {
        private readonly string folder = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid().ToString("N"));

        public EloRatingTests()
        {
            Environment.SetEnvironmentVariable(PlayerPrefs.FolderVariable, folder);
            FrameLoop.Reset();
        }

        [Fact]
        public void TheServersRatingFollowsTheKeptOneAndIsKeptForThePlayer()
        {
            string asked = null;
            using (var api = new LocalApi((method, path, body) =>
                   {
                       asked = method + " " + path;
                       return System.Tuple.Create(200, "{\"rating\":{\"score\":1530}}");
                   }))
            {
                var metrics = new EloMetrics();
                var service = new EloRatingService(new InMemoryEloRatingRepository(), new LoggedPlayer(7, "ana"), metrics);
                var find = new FindPlayerEloRating(new EloRatingOn(),
                    new HTTPEloRatingGateway(api, new UnityHttpGateway(new UnitySessionStore())), service);

                var found = new List<Maybe<PlayerEloRating>>();
                find.Execute().Subscribe(found.Add);
                FrameLoop.RunUntilSettled(TimeSpan.FromSeconds(10));
                Maybe<PlayerEloRating> kept = Maybe<PlayerEloRating>.Nothing;
                service.FindElo().Subscribe(rating => kept = rating);

                Assert.Equal("GET /sylania/users/7/v1/elo-rating", asked);
                Assert.Equal(2, found.Count);
                Assert.False(found[0].HasValue);
                Assert.Equal(1530, found[1].Value.Value);
                Assert.Equal(1530, kept.Value.Value);
                Assert.Equal(1530, metrics.EloBalance);
            }
        }

        public void Dispose()
        {
            Environment.SetEnvironmentVariable(PlayerPrefs.FolderVariable, null);
            if (Directory.Exists(folder))
            {
                Directory.Delete(folder, true);
            }
        }

        // Remote config with Elo rating on (the flag is read from the app config server).
        private class EloRatingOn : FeatureChecker
        {
            public override bool IsEloRatingEnabled()
            {
                return true;
            }
        }

        private class EloMetrics : Metrics
        {
            public int EloBalance;

            public override void SetEloBalance(int balance)
            {
                EloBalance = balance;
            }
        }
    }
}
