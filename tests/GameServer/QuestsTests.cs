using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using Functional.Maybe;
using Garvotor.Sylania.AppConfiguration.Repository;
using Garvotor.Sylania.AppConfiguration.Service;
using Garvotor.Sylania.Authentication.Core.Actions.Messages;
using Garvotor.Sylania.Authentication.Core.Infrastructure;
using Garvotor.Sylania.ClassicMode.Core;
using Garvotor.Sylania.ClassicMode.Core.Actions.Messages;
using Garvotor.Sylania.ClassicMode.Core.Infrastructure;
using Garvotor.Sylania.Inventory.Core.Domain;
using Garvotor.Sylania.Inventory.Infrastructure;
using Garvotor.Sylania.PowerUps.Core.Domain;
using Garvotor.Sylania.Questions.Core.Domain;
using Garvotor.Sylania.Quests.Core.Domain;
using Garvotor.Sylania.Quests.Infrastructure;
using Garvotor.Sylania.Shared.Core;
using Garvotor.Sylania.Shared.Core.Service;
using Garvotor.Sylania.Shared.Infrastructure;
using Tests.Accounts;
using UniRx;
using UnityEngine;
using Xunit;
using ApiServer = GameServer.ApiServer;

namespace Tests.GameServer
{
    /// <summary>
    /// The game's quests gateway against the game server stand-in: a new player's quests wait at no progress, a question
    /// answered in a classic game finishes the one for answering, and collecting it pays its reward into the inventory and
    /// leaves the other quest.
    /// </summary>
    public class QuestsTests : IDisposable
    {
        private readonly string folder = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid().ToString("N"));
        private readonly string version = Environment.GetEnvironmentVariable(Application.VersionVariable);
        private readonly ApiServer server;

        public QuestsTests()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            server = new ApiServer(((IPEndPoint) probe.LocalEndpoint).Port);
            probe.Stop();
            Environment.SetEnvironmentVariable(PlayerPrefs.FolderVariable, folder);
            Environment.SetEnvironmentVariable(Application.VersionVariable, "1.0.0-RC1");
            FrameLoop.Reset();
            server.Start();
            new ApiEnvironments().UseCustom(server.ApiAddress);
        }

        [Fact]
        public void AnAnsweredQuestionFinishesTheQuestForAnsweringWhoseCollectionPaysIt()
        {
            var http = new UnityHttpGateway(new UnitySessionStore());
            RegisteredUserDetail player = null;
            new HttpAuthenticationGateway(new LocalUrlResolver(new ApiEnvironments(), new LoggedPlayer(0, "nobody")), http)
                .RegisterEmailUser("quinn@example.com", "UTC", Maybe<string>.Nothing).Subscribe(result => player = result);
            FrameLoop.RunUntilSettled(TimeSpan.FromSeconds(10));
            var resolver = new LocalUrlResolver(new ApiEnvironments(), new LoggedPlayer(player.Id, "quinn"));
            var quests = new HttpQuestsGateway(resolver, http);
            var classic = new HttpClassicModeGateway(resolver, http, null);
            var inventory = new HttpInventoryApiGateway(resolver, http, new FeatureChecker(new AppConfigService(
                new AppConfigFetcherFromLocalFile(), new AppConfigInDiskRepository(), new AppConfigInMemoryRepository()), null));
            var shown = new List<string>();
            var tickets = new List<int>();

            quests.GetQuests().Subscribe(current => shown.Add(Progress(current)));
            classic.CreateGame("en", false).Subscribe(turn => turn.IfPlayable((state, step) => step.IfNormal(group =>
            {
                var guess = PlayerGuess.Guess(state.Id, group.DefaultQuestion.Id, group.DefaultQuestion, group.DefaultQuestion.Category,
                    0, new PowerUpsCollection(), "NORMAL");
                classic.GuessAndGetNextStep(state.Id, new List<PlayerGuess> { guess }, new List<ConsumableUsed>(), QuestionRate.Neutral,
                    "NORMAL", false).Subscribe(_ => quests.GetQuests().Subscribe(current =>
                {
                    shown.Add(Progress(current));
                    inventory.GetInventory().Subscribe(held => tickets.Add(held.Tickets));
                    quests.CollectQuest(current.Value.quests.First(quest => quest.IsCompleted()).Id).Subscribe(left =>
                    {
                        shown.Add(Progress(left));
                        inventory.GetInventory().Subscribe(held => tickets.Add(held.Tickets));
                    });
                }));
            })));
            FrameLoop.RunUntilSettled(TimeSpan.FromSeconds(10));

            Assert.Equal("Answer 0/1, CorrectAnswer 0/3", shown[0]);
            Assert.StartsWith("Answer 1/1, CorrectAnswer ", shown[1]);
            Assert.StartsWith("CorrectAnswer ", shown[2]);
            Assert.Equal(new[] { 0, 2 }, tickets);
        }

        private static string Progress(Maybe<CurrentQuests> current)
        {
            return string.Join(", ", current.Value.quests.Select(quest => quest.Type + " " + quest.Progress + "/" + quest.Goal));
        }

        public void Dispose()
        {
            server.Dispose();
            Environment.SetEnvironmentVariable(Application.VersionVariable, version);
        }
    }
}
