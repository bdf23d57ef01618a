/*
 * Checks the clan actions for creating, joining and leaving against a recording in-memory server.
 * The constructor gives each test its own server, event subject and PlayerPrefs-backed clan
 * repository. The actions publish ClanEvents on a shared Subject, and the constructor mirrors that
 * Subject into a list. Assertions can then compare the exact events, in order, with the message
 * types the server recorded. The repository is cleared first because PlayerPrefs keeps its values
 * from one test to the next.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Almenix.Core.Actions.Clans;
using Almenix.Core.Configurations;
using Almenix.Core.Exceptions;
using Almenix.Core.Domain.Clans;
using Almenix.Core.Domain.Countries;
using Almenix.Core.Infrastructure.Clans;
using Almenix.Core.Infrastructure.Emblems;
using Almenix.Infrastructure.Countries;
using UniRx;
using Xunit;

namespace Tests.Social
{
    /// <summary>
    /// Creating, joining and leaving a clan through the clan actions over the module's
    /// WebSocketClanService; the social server's answers come from an in-memory MessagesService.
    /// </summary>
    public class ClanTests
    {
        private readonly AlmenixServerMessages server = new AlmenixServerMessages();
        /// <summary>
        /// The actions push their events here; the list below receives them in order because the
        /// constructor subscribes before any action runs.
        /// </summary>
        private readonly Subject<ClanEvent> clanEvents = new Subject<ClanEvent>();
        private readonly List<ClanEvent> events = new List<ClanEvent>();
        private readonly MapClan mapClan = new MapClan(new LocalizedResourcesCountryService(), new InMemoryEmblemService());
        private readonly PlayerPrefsUserClanRepository userClan;
        private readonly WebSocketClanService clanService;

        public ClanTests()
        {
            // Set before the service and actions are built, so anything reading the logged user id
            // sees "me".
            UserConfigurations.LoggedUserId = "me";
            clanService = new WebSocketClanService(server);
            // The player's clan is kept in PlayerPrefs, as ClanProvider has it.
            userClan = new PlayerPrefsUserClanRepository(mapClan);
            // Drops any clan an earlier test left in PlayerPrefs, so the "kept" and IsEmpty
            // assertions start from an empty repository.
            userClan.Remove();
            clanEvents.Subscribe(events.Add);
        }

        [Fact]
        public void ACreatedClanIsKeptAsThePlayersClanWithItsCountryAndEmblem()
        {
            // Every message gets this answer whatever its type; MapClan turns the location "es"
            // and the emblem "Emblem3" into the Country and Emblem the test checks.
            server.Answer = message => new ClanDTO
            {
                id = "c1", code = "OWL", name = "Owls", emblem = "Emblem3", location = "es", type = null,
                conversation = "conv1", score = 10
            };
            var create = new CreateClan(clanService, userClan, mapClan, clanEvents);

            Clan created = null;
            create.Execute(new CreateClanRequest { Name = "Owls", EmblemId = "Emblem3", LocationId = "es" })
                .Subscribe(clan => created = clan);

            Assert.Equal(new[] { "createClan" }, server.Types);
            Assert.Equal("Owls", created.Name);
            Assert.Equal("es", created.Location.Id);
            // The server's emblem id and the emblem's resource id differ; the test expects MapClan
            // to resolve "Emblem3" through InMemoryEmblemService to "Shield03".
            Assert.Equal("Shield03", created.Emblem.ResourceId);
            Assert.Equal(new[] { ClanEvent.BuildFromNewClan("c1", "conv1") }, events);
            Clan kept = null;
            userClan.Get().Subscribe(clan => kept = clan);
            Assert.Equal("c1", kept.Id);
        }

        [Fact]
        public void JoiningAFullClanIsRefusedAndLeavingDropsThePlayersClan()
        {
            // Fifty members: the test expects AddClanUser to refuse this clan without sending
            // anything, so only the later join of "open" reaches the server.
            var full = new Clan { Id = "full", Members = Enumerable.Range(0, 50)
                .Select(i => new Member("m" + i, "M", Role.Member, 0)).ToList() };
            var open = new Clan { Id = "open", ConversationId = "conv2", Members = new List<Member>(),
                Emblem = new InMemoryEmblemService().First(), Location = new Country("es", "TID_country_es") };
            var join = new AddClanUser(clanService, clanEvents);

            Exception refused = null;
            // The refusal arrives through the error callback, and the refused join adds no event
            // to the list.
            join.Execute(full).Subscribe(_ => { }, e => refused = e);
            join.Execute(open).Subscribe();

            Assert.IsType<ClanIsFullException>(refused);
            Assert.Equal(new[] { "addClanUser" }, server.Types);
            Assert.Equal(new[] { ClanEvent.BuildFromNewClan("open", "conv2") }, events);

            // The clan is stored before leaving, so IsEmpty afterwards shows that LeaveClan
            // removed it.
            userClan.Put(open).Subscribe();
            new LeaveClan(clanService, userClan, clanEvents).Execute("open").Subscribe();

            Assert.Equal(new[] { "addClanUser", "removeClanUser" }, server.Types);
            Assert.True(userClan.IsEmpty());
            Assert.True(events.Last().IsLeaveClan());
        }
    }
}
