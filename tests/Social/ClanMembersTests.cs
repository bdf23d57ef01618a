using System;
using System.Collections.Generic;
using System.Linq;
using Almenix.Core.Actions.Clans;
using Almenix.Core.Configurations;
using Almenix.Core.Domain.Clans;
using Almenix.Core.Domain.MatchRequests.Events;
using Almenix.Core.Infrastructure.Clans;
using Almenix.Core.Infrastructure.Connection;
using Almenix.Core.Infrastructure.Emblems;
using Almenix.Core.Processors.Clans;
using Almenix.Infrastructure.Countries;
using Almenix.Infrastructure.Factories;
using Almenix.Presentation.Clans;
using Almenix.Presentation.Clans.InfoClan;
using Almenix.Presentation.Clans.InfoClan.ContextMenu.View;
using Almenix.Presentation.MatchRequests;
using Almenix.Presentation.Services;
using Functional.Maybe;
using Garvotor.I18n;
using Garvotor.Platform.WebSockets;
using SocialModule.Core.Infraestructure.Clan;
using SocialModule.Core.Infraestructure.Connection;
using SocialModule.Core.Infraestructure.Messages;
using SocialModule.Core.Infraestructure.Rankings.Connection;
using SocialModule.Core.Infraestructure.Rankings.Players;
using SocialModule.Core.Processors.Connection;
using UniRx;
using UnityEngine;
using UnityEngine.UI;
using UsersRanking.Presentation;
using Xunit;
using static Tests.Helpers;

namespace Tests.Social
{
    /// <summary>
    /// Two players of one clan on the social server stand-in (stubs/SocialServer): the player on this
    /// device goes through the clan module's screens as ClanProvider wires them, the other sends its
    /// clan actions over a socket of its own. Each socket logs in as the app's user ("app-1").
    /// </summary>
    public class ClanMembersTests : IDisposable
    {
        private readonly SocialServer.WebSocketServer server;
        private readonly List<MessageServiceSocket> sockets = new List<MessageServiceSocket>();
        private readonly string url;

        public ClanMembersTests()
        {
            FrameLoop.Reset();
            Provider.Flush();
            ClanProvider.ProvideClanRepository().Remove();
            int port = FreePort();
            url = "ws://127.0.0.1:" + port + "/";
            server = new SocialServer.WebSocketServer(port);
            server.Start();
            I18N.Init(new Tests.Chat.ConversationsTests.Texts());
            EmblemSpriteService.LoadSprites();
            IconSpriteService.LoadSprites();
            Configuration.RootScreenTransform = new GameObject("AlmeNix Root", typeof(RectTransform)).transform;
            Configuration.PopupContainer = Maybe<Transform>.Nothing;
        }

        public void Dispose()
        {
            sockets.ForEach(socket => socket.Disconnect());
            server.Dispose();
        }

        [Fact]
        public void APlayerJoinsAClanFoundBySearchSeesBothMembersAndLaterTheLeadersEdit()
        {
            var leader = ClanServiceOf("1");
            Clan created = null;
            new CreateClan(leader, new InMemoryUserClanRepository(), MapClan(), new Subject<ClanEvent>())
                .Execute(new CreateClanRequest { Name = "Night Owls", EmblemId = "Emblem3", LocationId = "es" })
                .Subscribe(clan => created = clan);
            RunFramesUntil(() => created != null);
            LogInOnThisDevice("2");
            IList<ClanModel> found = null;
            ClanProvider.ProvideSearchClan().Execute(new SearchCondition { name = "owls" }).Subscribe(clans => found = clans);
            RunFramesUntil(() => found != null);

            ClanProvider.ProvideNavigator().ShowClanInfoPopup(found[0], "test", 0);
            var popup = Configuration.RootScreenTransform.GetComponentInChildren<InfoClanPopupController>();
            // The popup's members list shows the clan the server gave.
            RunFramesUntil(() => MemberNames(popup.GetComponentInChildren<InfoClanController>()).Contains("1"));
            popup.JoinClanButton.onClick.Invoke();
            RunFramesUntil(() => !ClanProvider.ProvideClanRepository().IsEmpty() && MyClan() != null
                && MyClan().ClanMembersValue.text == "2/50");

            Clan kept = null;
            ClanProvider.ProvideClanRepository().Get().Subscribe(clan => kept = clan);
            Assert.Equal(created.Id, kept.Id);
            Assert.Equal(new[] { "1", "2" }, MemberNames(MyClan()));
            Assert.True(MyClan().LeaveClanButton.gameObject.activeSelf);
            Assert.False(MyClan().EditClanButton.gameObject.activeSelf);
            Assert.Null(Configuration.RootScreenTransform.GetComponentInChildren<MessagesPopup>());

            // The closed info popup still hears of the clan: updating it must not stop the member hearing of later changes.
            new UpdateClan(leader).Execute(new CreateClanRequest { Id = created.Id, Name = "Night Owls", Description = "we hoot" }).Subscribe();
            RunFramesUntil(() => MyClan().ClanDescription.text == "We hoot");
        }

        [Fact]
        public void TheLeaderExpelsAMemberFromTheMenuOnItsRow()
        {
            var row = LeaderOnThisDeviceWithAMember("2");

            row.GetComponent<Button>().onClick.Invoke();
            var expel = row.ContextMenu.GetComponentInChildren<ClanMemberContextMenuController>().ButtonsHolder.GetComponentInChildren<Button>();
            Assert.Equal("TID_CLAN_EXPEL", expel.GetComponentInChildren<Text>().text);
            expel.onClick.Invoke();
            RunFramesUntil(() => Configuration.RootScreenTransform.GetComponentInChildren<MessagesPopup>() != null);
            Configuration.RootScreenTransform.GetComponentInChildren<MessagesPopup>().ConfirmButton.onClick.Invoke();
            RunFramesUntil(() => MyClan().ClanMembersValue.text == "1/50");

            Assert.Equal(new[] { "1" }, MemberNames(MyClan()));
        }

        [Fact]
        public void AMemberIsChallengedFromTheButtonOnItsRow()
        {
            // As the game turns it on with friendly team duels (SocialModuleAdapter: AlmeNix.SetAsyncMatch).
            ClanProvider.ProvideFeatureToggle().Enable("async-match");
            var matches = new List<AsyncMatchCreatedEvent>();
            AsyncMatchProvider.ProvideAsyncMatchObservable().Subscribe(matches.Add);
            var row = LeaderOnThisDeviceWithAMember("2");

            var challenge = row.AsyncMatchWidget.GetComponent<AsyncMatchWidgetController>();
            Assert.True(challenge.gameObject.activeInHierarchy);
            challenge.ChallengeBtn.onClick.Invoke();

            var match = Assert.Single(matches);
            Assert.Equal(new[] { "1", "2" }, new[] { match.RequestBy, match.Target });
        }

        [Fact]
        public void TheCountryRankingListsThePlayersOfThePlayersCountry()
        {
            var row = LeaderOnThisDeviceWithAMember("2");
            Clan other = null;
            new CreateClan(ClanServiceOf("3"), new InMemoryUserClanRepository(), MapClan(), new Subject<ClanEvent>())
                .Execute(new CreateClanRequest { Name = "Larks", EmblemId = "Emblem1", LocationId = "es" }).Subscribe(clan => other = clan);
            RunFramesUntil(() => other != null);
            // The player's country as the game's server gives it (RankingPresenter hands it to SocialModule.SetUserLocation).
            global::SocialModule.Core.Configuration.UserConfigurations.LoggedUserLocation = new global::SocialModule.Core.Infraestructure.Utils.LocationInfo { CountryCode = "AR" };
            var connected = Connect("1");
            IList<RankingItem> rows = null;

            new PlayerRankingLocalService(connected.Messages, new UsersRankingConnectionService(connected.Connection)).GetRanking()
                .Subscribe(items => rows = items);
            RunFramesUntil(() => rows != null);

            Assert.Equal(new[] { "1", "2" }, rows.Select(r => r.Title));
            Assert.Equal(new[] { true, false }, rows.Select(r => r.Highlight));
        }

        /// <summary>
        /// The player of this device leads a clan, on its screen, that another player joined: the row of that member.
        /// </summary>
        private MemberViewItem LeaderOnThisDeviceWithAMember(string memberId)
        {
            LogInOnThisDevice("1");
            Clan created = null;
            ClanProvider.ProvideCreateClan().Execute(new CreateClanRequest { Name = "Night Owls", EmblemId = "Emblem3", LocationId = "ar" })
                .Subscribe(clan => created = clan);
            RunFramesUntil(() => created != null);
            ClanProvider.ProvideNavigator().NavigateToMyClanScreen(created, "test");
            var member = ClanServiceOf(memberId);
            // The other device joins as itself (the request names the logged player).
            UserConfigurations.LoggedUserId = memberId;
            new AddClanUser(member, new Subject<ClanEvent>()).Execute(new Clan { Id = created.Id, Members = new List<Member>() }).Subscribe();
            UserConfigurations.LoggedUserId = "1";
            RunFramesUntil(() => MemberNames(MyClan()).Contains(memberId));
            return MyClan().RecyclerViewScroll.GetComponentsInChildren<MemberViewItem>().Single(r => r.MemberName.text == memberId);
        }

        /// <summary>The member screen of the player's own clan (the info popup's inner screen aside).</summary>
        private static InfoClanController MyClan()
        {
            return Configuration.RootScreenTransform.GetComponentsInChildren<InfoClanController>()
                .FirstOrDefault(screen => screen.GetComponentInParent<InfoClanPopupController>() == null);
        }

        private static IEnumerable<string> MemberNames(InfoClanController screen)
        {
            return screen.RecyclerViewScroll.GetComponentsInChildren<MemberViewItem>().Select(row => row.MemberName.text);
        }

        /// <summary>The player of this device: the clan module's messages go over its own socket.</summary>
        private void LogInOnThisDevice(string userId)
        {
            UserConfigurations.LoggedUserId = userId;
            Provider.Set<MessagesService>(MessagesOf(userId));
            // As ClanProvider.ProvideInit starts it: the server's "clan updated" reloads and keeps the clan.
            new RetrieveClanWhenClanIsOutOfDate(ClanProvider.ProvideMessagesService(), ClanProvider.ProvideGetRemoteClan(),
                ClanProvider.ProvideClanSubject(), ClanProvider.ProvideClanRepository()).Start();
        }

        private WebSocketClanService ClanServiceOf(string userId)
        {
            return new WebSocketClanService(MessagesOf(userId));
        }

        private AlmeNixMessagesService MessagesOf(string userId)
        {
            var connected = Connect(userId);
            return new AlmeNixMessagesService(connected.Messages, connected.Connection);
        }

        /// <summary>A player's social messages over a socket of its own, connected as the social module connects it.</summary>
        private (WebSocketMessagesService Messages, ConnectionService Connection) Connect(string userId)
        {
            var socket = new MessageServiceSocket(new NormalWebSocket());
            sockets.Add(socket);
            var messages = new WebSocketMessagesService(socket, new global::SocialModule.Core.Infraestructure.Utils.UUIDGenerator());
            var connection = new ConnectionService(socket, new PingServiceImpl(messages), Scheduler.ThreadPool, Scheduler.MainThread,
                Scheduler.MainThread, new Online());
            connection.Connect(url, "app-" + userId, "secret");
            RunFramesUntil(connection.IsConnected);
            return (messages, connection);
        }

        private static MapClan MapClan()
        {
            return new MapClan(new LocalizedResourcesCountryService(), new InMemoryEmblemService());
        }
    }
}
