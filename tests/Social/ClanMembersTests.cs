/*
 * Runs several players against a local social server on free ports. The device's player works
 * through the clan screens and providers, while the other players act over sockets of their own.
 * Each test runs frames until the screens or results show what the server sent. The tests cover
 * joining a clan found by search, expelling and challenging a member from its row, the country
 * ranking, and a giver claiming its reward for a life in gold. Every socket opened by Connect is
 * kept so that Dispose can close it before stopping the server.
 */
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
using Garvotor.Sylania.Inventory.Core.Actions;
using Garvotor.Sylania.Inventory.Core.Domain;
using Garvotor.Sylania.ItemRequest.Core;
using Garvotor.Sylania.ItemRequest.Core.Actions;
using Garvotor.Sylania.ItemRequest.Core.Infrastructure;
using Garvotor.Sylania.Shared.Infrastructure;
using Garvotor.Platform.WebSockets;
using ItemRequests.Core.Infrastructure.Message;
using ItemRequests.Presentation.Model;
using SocialModule.Core.Infraestructure.Clan;
using SocialModule.Core.Infraestructure.Connection;
using SocialModule.Core.Infraestructure.ItemRequest;
using SocialModule.Core.Infraestructure.Messages;
using SocialModule.Core.Infraestructure.Rankings.Connection;
using SocialModule.Core.Infraestructure.Rankings.Players;
using SocialModule.Core.Processors.Connection;
using UniRx;
using UnityEngine;
using UnityEngine.UI;
using UsersRanking.Presentation;
using Tests.Accounts;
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
        /// <summary>
        /// Picked when the field is initialized, before the constructor runs, and handed to the
        /// server with the socket port.
        /// </summary>
        private readonly int claimPort = FreePort();

        public ClanMembersTests()
        {
            FrameLoop.Reset();
            Provider.Flush();
            // Clears any clan kept from an earlier run, so the device starts with no clan.
            ClanProvider.ProvideClanRepository().Remove();
            int port = FreePort();
            url = "ws://127.0.0.1:" + port + "/";
            server = new SocialServer.WebSocketServer(port, claimPort);
            server.Start();
            I18N.Init(new Tests.Chat.ConversationsTests.Texts());
            EmblemSpriteService.LoadSprites();
            IconSpriteService.LoadSprites();
            // The clan screens are built under this fresh root, which MyClan and the popup lookups
            // search; no popup container is set.
            Configuration.RootScreenTransform = new GameObject("AlmeNix Root", typeof(RectTransform)).transform;
            Configuration.PopupContainer = Maybe<Transform>.Nothing;
        }

        public void Dispose()
        {
            // The sockets are closed before the server is disposed.
            sockets.ForEach(socket => socket.Disconnect());
            server.Dispose();
        }

        [Fact]
        public void APlayerJoinsAClanFoundBySearchSeesBothMembersAndLaterTheLeadersEdit()
        {
            var leader = ClanServiceOf("1");
            Clan created = null;
            // The leader makes the clan over its own socket with an in-memory repository, so the
            // device's repository is not touched.
            new CreateClan(leader, new InMemoryUserClanRepository(), MapClan(), new Subject<ClanEvent>())
                .Execute(new CreateClanRequest { Name = "Night Owls", EmblemId = "Emblem3", LocationId = "es" })
                .Subscribe(clan => created = clan);
            RunFramesUntil(() => created != null);
            LogInOnThisDevice("2");
            IList<ClanModel> found = null;
            // The search is made as player "2", whose socket LogInOnThisDevice has just set.
            ClanProvider.ProvideSearchClan().Execute(new SearchCondition { name = "owls" }).Subscribe(clans => found = clans);
            RunFramesUntil(() => found != null);

            ClanProvider.ProvideNavigator().ShowClanInfoPopup(found[0], "test", 0);
            var popup = Configuration.RootScreenTransform.GetComponentInChildren<InfoClanPopupController>();
            // The popup's members list shows the clan the server gave.
            RunFramesUntil(() => MemberNames(popup.GetComponentInChildren<InfoClanController>()).Contains("1"));
            popup.JoinClanButton.onClick.Invoke();
            // The count before the slash reaching 2 shows the joined player was added beside the
            // leader.
            RunFramesUntil(() => !ClanProvider.ProvideClanRepository().IsEmpty() && MyClan() != null
                && MyClan().ClanMembersValue.text == "2/50");

            Clan kept = null;
            ClanProvider.ProvideClanRepository().Get().Subscribe(clan => kept = clan);
            Assert.Equal(created.Id, kept.Id);
            Assert.Equal(new[] { "1", "2" }, MemberNames(MyClan()));
            // Player "2" is not the leader, so its leave button is shown and the edit button is
            // hidden.
            Assert.True(MyClan().LeaveClanButton.gameObject.activeSelf);
            Assert.False(MyClan().EditClanButton.gameObject.activeSelf);
            Assert.Null(Configuration.RootScreenTransform.GetComponentInChildren<MessagesPopup>());

            // The closed info popup still hears of the clan: updating it must not stop the member hearing of later changes.
            new UpdateClan(leader).Execute(new CreateClanRequest { Id = created.Id, Name = "Night Owls", Description = "we hoot" }).Subscribe();
            // The description is sent as "we hoot" and expected on screen as "We hoot", with its
            // first letter raised.
            RunFramesUntil(() => MyClan().ClanDescription.text == "We hoot");
        }

        [Fact]
        public void TheLeaderExpelsAMemberFromTheMenuOnItsRow()
        {
            var row = LeaderOnThisDeviceWithAMember("2");

            // Tapping the row opens its context menu; the first button in that menu is expected to
            // carry the expel text id.
            row.GetComponent<Button>().onClick.Invoke();
            var expel = row.ContextMenu.GetComponentInChildren<ClanMemberContextMenuController>().ButtonsHolder.GetComponentInChildren<Button>();
            Assert.Equal("TID_CLAN_EXPEL", expel.GetComponentInChildren<Text>().text);
            expel.onClick.Invoke();
            // Expelling asks for confirmation in a messages popup, which is confirmed before
            // waiting for the count to fall to 1.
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
            // Subscribed before the row is made, so no match is missed.
            AsyncMatchProvider.ProvideAsyncMatchObservable().Subscribe(matches.Add);
            var row = LeaderOnThisDeviceWithAMember("2");

            var challenge = row.AsyncMatchWidget.GetComponent<AsyncMatchWidgetController>();
            Assert.True(challenge.gameObject.activeInHierarchy);
            challenge.ChallengeBtn.onClick.Invoke();

            var match = Assert.Single(matches);
            // The leader "1" is logged in on the device, so it asks, and the row's member "2" is
            // the target.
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

        [Fact]
        public void TheGiverOfALifeClaimsItsRewardOnceAndGetsItAsGold()
        {
            var asker = Connect("1");
            var giver = Connect("2");
            Clan created = null;
            // Player "1" creates the clan over its own socket, with no device screens involved.
            new CreateClan(new WebSocketClanService(new AlmeNixMessagesService(asker.Messages, asker.Connection)), new InMemoryUserClanRepository(),
                MapClan(), new Subject<ClanEvent>()).Execute(new CreateClanRequest { Name = "Night Owls", EmblemId = "Emblem3", LocationId = "ar" })
                .Subscribe(clan => created = clan);
            RunFramesUntil(() => created != null);
            // Set before AddClanUser because the join request names the logged player.
            UserConfigurations.LoggedUserId = "2";
            var joined = false;
            new AddClanUser(new WebSocketClanService(new AlmeNixMessagesService(giver.Messages, giver.Connection)), new Subject<ClanEvent>())
                .Execute(new Clan { Id = created.Id, Members = new List<Member>() }).Subscribe(_ => joined = true);
            RunFramesUntil(() => joined);
            // Each member's item request messages as the social module hands them to the item request module.
            var giverRequests = new ItemRequestMessagesService(giver.Messages, giver.Connection);
            IList<ItemRequests.Core.Domain.ItemRequest> heard = null;
            new ListenItemRequestMessagesService(giverRequests).GetItemRequestUpdates().Subscribe(list => heard = list);
            // The asker asks member "2" alone for a life, and the giver hears the request list
            // over its own socket.
            new ItemRequestMessagesService(asker.Messages, asker.Connection).Send<Response>(ItemRequestCreate.From("live", new[] { "2" }, "clan")).Subscribe();
            RunFramesUntil(() => heard != null);
            giverRequests.Send<Response>(new ItemRequestContribution(heard[0].Id)).Subscribe();
            // Waits until the giver's contribution is recorded, so there is a reward to claim.
            RunFramesUntil(() => ItemRequestContributionView.AsContributor(heard[0], "2").IsSomething());
            var reward = ItemRequestContributionView.AsContributor(heard[0], "2").Value;
            // The client's gateway as ItemRequestGatewayFactory makes it, on this server's claim port (the factory's is a fixed one).
            var gateway = (ItemRequestGateway) Activator.CreateInstance(typeof(ItemRequestGatewayFactory).Assembly
                .GetType("Garvotor.Sylania.ItemRequest.Core.Infrastructure.HttpItemRequestGateway"), "http://127.0.0.1:" + claimPort + "/api");
            // A fresh inventory starts with no gold, so the gold seen afterwards is what the
            // claims paid.
            var inventory = new InventoryService(new SystemClock());
            var claim = new ClaimContributorRewardAction(gateway, new LoggedPlayer(2, "giver"), new AddCurrency(inventory, new ClaimItemRequestTests.SilentMetrics()));
            var paid = new List<int>();

            claim.Execute(reward.Ids, reward.ItemRequestId, reward.ItemId).Subscribe(paid.Add);
            RunFramesUntil(() => paid.Count == 1);
            // The members hear it claimed: the giver's client gives it to claim no more.
            RunFramesUntil(() => ItemRequestContributionView.AsContributor(heard[0], "2").IsNothing());
            claim.Execute(reward.Ids, reward.ItemRequestId, reward.ItemId).Subscribe(paid.Add);
            RunFramesUntil(() => paid.Count == 2);

            // The first claim pays 1. Once the contribution is marked claimed, the second pays 0,
            // so 0 + 1 + 0 leaves 1 gold.
            Assert.Equal(new[] { 1, 0 }, paid);
            Assert.Equal(1, inventory.Get(Currency.Gold));
        }

        /// <summary>
        /// The player of this device leads a clan, on its screen, that another player joined: the row of that member.
        /// </summary>
        private MemberViewItem LeaderOnThisDeviceWithAMember(string memberId)
        {
            // The device's player is "1", the leader of the clan made below through the providers.
            LogInOnThisDevice("1");
            Clan created = null;
            ClanProvider.ProvideCreateClan().Execute(new CreateClanRequest { Name = "Night Owls", EmblemId = "Emblem3", LocationId = "ar" })
                .Subscribe(clan => created = clan);
            RunFramesUntil(() => created != null);
            // Opens the device's own clan screen, which MyClan then finds.
            ClanProvider.ProvideNavigator().NavigateToMyClanScreen(created, "test");
            var member = ClanServiceOf(memberId);
            // The other device joins as itself (the request names the logged player).
            UserConfigurations.LoggedUserId = memberId;
            new AddClanUser(member, new Subject<ClanEvent>()).Execute(new Clan { Id = created.Id, Members = new List<Member>() }).Subscribe();
            // Restored at once, so the device acts as the leader again while frames run.
            UserConfigurations.LoggedUserId = "1";
            RunFramesUntil(() => MemberNames(MyClan()).Contains(memberId));
            // Single throws unless exactly one row shows that member's name.
            return MyClan().RecyclerViewScroll.GetComponentsInChildren<MemberViewItem>().Single(r => r.MemberName.text == memberId);
        }

        /// <summary>The member screen of the player's own clan (the info popup's inner screen aside).</summary>
        private static InfoClanController MyClan()
        {
            // The info popup holds an InfoClanController of its own, so controllers under a popup
            // are skipped; the result is null when no clan screen is open.
            return Configuration.RootScreenTransform.GetComponentsInChildren<InfoClanController>()
                .FirstOrDefault(screen => screen.GetComponentInParent<InfoClanPopupController>() == null);
        }

        private static IEnumerable<string> MemberNames(InfoClanController screen)
        {
            // The rows are read again each time the result is enumerated, so the waits in the
            // tests see members that arrive later.
            return screen.RecyclerViewScroll.GetComponentsInChildren<MemberViewItem>().Select(row => row.MemberName.text);
        }

        /// <summary>The player of this device: the clan module's messages go over its own socket.</summary>
        private void LogInOnThisDevice(string userId)
        {
            UserConfigurations.LoggedUserId = userId;
            // Set before the provider calls below, which are expected to use this player's socket.
            Provider.Set<MessagesService>(MessagesOf(userId));
            // As ClanProvider.ProvideInit starts it: the server's "clan updated" reloads and keeps the clan.
            new RetrieveClanWhenClanIsOutOfDate(ClanProvider.ProvideMessagesService(), ClanProvider.ProvideGetRemoteClan(),
                ClanProvider.ProvideClanSubject(), ClanProvider.ProvideClanRepository()).Start();
        }

        private WebSocketClanService ClanServiceOf(string userId)
        {
            // Each call opens a new socket for the player.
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
            // Kept in the list so Dispose can close it.
            var socket = new MessageServiceSocket(new NormalWebSocket());
            sockets.Add(socket);
            var messages = new WebSocketMessagesService(socket, new global::SocialModule.Core.Infraestructure.Utils.UUIDGenerator());
            var connection = new ConnectionService(socket, new PingServiceImpl(messages), Scheduler.ThreadPool, Scheduler.MainThread,
                Scheduler.MainThread, new Online());
            // Logs in as "app-" plus the user id, so user "1" connects as "app-1".
            connection.Connect(url, "app-" + userId, "secret");
            // Returns only once connected, so callers can send at once.
            RunFramesUntil(connection.IsConnected);
            return (messages, connection);
        }

        private static MapClan MapClan()
        {
            // Maps server clans with country names from localized resources and emblems from the
            // in-memory service.
            return new MapClan(new LocalizedResourcesCountryService(), new InMemoryEmblemService());
        }
    }
}
