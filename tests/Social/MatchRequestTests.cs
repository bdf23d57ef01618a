/*
 * Builds CreateRealTimeMatchRequest over MatchRequestWebService and a recording in-memory server,
 * with the player's clan kept in the PlayerPrefs repository. Acceptance events are collected from
 * a Subject into a list. The first test shows the action failing before sending when no clan is
 * stored, and passing on only the first acceptance of a sent request. The second lets a request
 * outlive its time limit by running frames, watches Unity's log for exceptions, and checks that a
 * fresh request still gets its acceptance.
 */
using System;
using System.Collections.Generic;
using Almenix.Core.Actions.Clans;
using Almenix.Core.Actions.MatchRequests;
using Almenix.Core.Configurations;
using Almenix.Core.Domain.Clans;
using Almenix.Core.Domain.Countries;
using Almenix.Core.Infrastructure.Emblems;
using Almenix.Infrastructure.Countries;
using Almenix.Core.Domain.MatchRequests.Events;
using Almenix.Core.Infrastructure.Clans;
using Almenix.Core.Infrastructure.MatchRequests;
using UniRx;
using UnityEngine;
using Xunit;
using static Tests.Helpers;

namespace Tests.Social
{
    /// <summary>
    /// A player asks the clan for a match, and a clan mate's acceptance reaches the game, through
    /// the match request actions over the module's MatchRequestWebService.
    /// </summary>
    public class MatchRequestTests
    {
        [Fact]
        public void AMatchAskedOfTheClanIsSentAndTheMatesAcceptanceComesBack()
        {
            var server = new AlmenixServerMessages();
            var userClan = new PlayerPrefsUserClanRepository(
                new MapClan(new LocalizedResourcesCountryService(), new InMemoryEmblemService()));
            // No clan is stored, so the test expects Execute to fail with
            // InvalidOperationException and nothing to reach the server.
            userClan.Remove();
            var accepted = new Subject<MatchRequestAcceptedEvent>();
            var acceptances = new List<MatchRequestAcceptedEvent>();
            accepted.Subscribe(acceptances.Add);
            var create = new CreateRealTimeMatchRequest(new MatchRequestWebService(server), userClan, accepted);

            Exception noClan = null;
            create.Execute().Subscribe(_ => { }, e => noClan = e);
            Assert.IsType<InvalidOperationException>(noClan);
            Assert.Empty(server.Types);

            userClan.Put(new Clan { Id = "c1", Members = new List<Member>(), Emblem = new InMemoryEmblemService().First(),
                Location = new Country("es", "TID_country_es") }).Subscribe();
            create.Execute().Subscribe();
            Assert.Equal(new[] { "createMatchRequest" }, server.Types);

            // Two acceptances arrive for the same request; the test expects only the first one,
            // from "mate", to be passed on.
            server.Emit("matchRequestAccepted",
                new MatchRequestAcceptedEvent.MatchRequestAcceptedDto { requestBy = "me", acceptBy = "mate", id = "c1" });
            server.Emit("matchRequestAccepted",
                new MatchRequestAcceptedEvent.MatchRequestAcceptedDto { requestBy = "me", acceptBy = "other", id = "c1" });

            var acceptance = Assert.Single(acceptances);
            Assert.Equal("mate", acceptance.AcceptedBy);
            // The test expects ClanId to come from the dto's id field.
            Assert.Equal("c1", acceptance.ClanId);
        }

        [Fact]
        public void AMatchNobodyAcceptsInTimeEndsQuietlyAndTheNextOnesAcceptanceComesBack()
        {
            FrameLoop.Reset();
            var server = new AlmenixServerMessages();
            var userClan = new PlayerPrefsUserClanRepository(
                new MapClan(new LocalizedResourcesCountryService(), new InMemoryEmblemService()));
            userClan.Put(new Clan { Id = "c1", Members = new List<Member>(), Emblem = new InMemoryEmblemService().First(),
                Location = new Country("es", "TID_country_es") }).Subscribe();
            var accepted = new Subject<MatchRequestAcceptedEvent>();
            var acceptances = new List<MatchRequestAcceptedEvent>();
            accepted.Subscribe(acceptances.Add);
            var create = new CreateRealTimeMatchRequest(new MatchRequestWebService(server), userClan, accepted);
            var exceptions = new List<string>();
            // Collects only LogType.Exception entries; the test expects none while the first
            // request times out.
            Application.LogCallback record = (message, trace, type) =>
            {
                if (type == LogType.Exception) exceptions.Add(message);
            };
            Application.logMessageReceived += record;
            try
            {
                create.Execute().Subscribe();
                var sent = Time.time;
                // Frames run until the TTL plus one second of game time has passed, so the first
                // request is over before the second one is sent.
                RunFramesUntil(() => Time.time > sent + Configuration.DefaultTTLInSeconds + 1, pauseMilliseconds: 0);

                create.Execute().Subscribe();
                server.Emit("matchRequestAccepted",
                    new MatchRequestAcceptedEvent.MatchRequestAcceptedDto { requestBy = "me", acceptBy = "mate", id = "c1" });
            }
            finally
            {
                // Removed in finally so that a failing run leaves no handler on the static event
                // for later tests.
                Application.logMessageReceived -= record;
            }

            Assert.Empty(exceptions);
            Assert.Equal("mate", Assert.Single(acceptances).AcceptedBy);
        }
    }
}
