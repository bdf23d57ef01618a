using System.Collections.Generic;
using System.Linq;
using Almenix.Core.Actions.Clans;
using Almenix.Core.Configurations;
using Almenix.Core.Domain.Clans;
using Almenix.Core.Infrastructure.Clans;
using Almenix.Core.Infrastructure.Emblems;
using Almenix.Infrastructure.Countries;
using Garvotor.Platform.WebSockets;
using SocialModule.Core.Infraestructure.Clan;
using SocialModule.Core.Infraestructure.Messages;
using UniRx;
using UnityEngine;
using Xunit;
using static Tests.Helpers;

namespace Tests.Servers
{
    /// <summary>
    /// The clan actions against the social server stand-in (stubs/SocialServer) on a free port,
    /// over the social module's own messages service and socket.
    /// </summary>
    public class SocialServerTests
    {
        [Fact]
        public void AClanCreatedOnTheSocialServerIsFoundBySearchingItsName()
        {
            FrameLoop.Reset();
            int port = FreePort();
            using (var server = new SocialServer.WebSocketServer(port))
            {
                server.Start();
                var socket = new MessageServiceSocket(new NormalWebSocket());
                var open = false;
                socket.Connect("ws://127.0.0.1:" + port + "/", "me", "secret").Subscribe(_ => open = true);
                RunFramesUntil(() => open);
                // Set after the socket opens and before the clan is created.
                UserConfigurations.LoggedUserId = "me";
                // As AlmeNixFactory joins them; the sends don't use the connection service.
                var clanService = new WebSocketClanService(new AlmeNixMessagesService(new WebSocketMessagesService(socket, new global::SocialModule.Core.Infraestructure.Utils.UUIDGenerator()), null));
                var mapClan = new MapClan(new LocalizedResourcesCountryService(), new InMemoryEmblemService());
                var create = new CreateClan(clanService, new InMemoryUserClanRepository(), mapClan, new Subject<ClanEvent>());
                Clan created = null;
                IList<ClanModel> found = null;

                // Emblem and location ids are passed as plain strings to the create request.
                create.Execute(new CreateClanRequest { Name = "Night Owls", EmblemId = "Emblem3", LocationId = "es" })
                    .Subscribe(clan => created = clan);
                RunFramesUntil(() => created != null);
                new SearchClan(clanService, new InMemoryClanListRepository()).Execute(new SearchCondition { name = "owls" })
                    .Subscribe(clans => found = clans);
                RunFramesUntil(() => found != null);

                Assert.Equal("Night Owls", created.Name);
                // A search for "owls" matches "Night Owls" despite the different case and the
                // partial name, and it returns only that clan.
                Assert.Equal(new[] { created.Id }, found.Select(c => c.GetId()));
                // The creator is the only member.
                Assert.Equal(1, found[0].GetMembersAmount().Value);
                socket.Disconnect();
            }
        }
    }
}
