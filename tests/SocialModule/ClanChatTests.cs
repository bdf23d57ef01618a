using System;
using System.Collections.Generic;
using Almenix.Core.Domain.Clans;
using Almenix.Infrastructure.Factories;
using Quadevel.Core.Domain.Messages;
using Quadevel.Presentation.Actions.Profiles;
using Quadevel.Presentation.Conversations.Model;
using SocialModule.Core.Domain.Chat;
using SocialModule.Core.Domain.MatchRequests;
using SocialModule.Core.Domain.Social;
using SocialModule.Core.FeatureToggles;
using SocialModule.Core.Infraestructure.Clan;
using SocialModule.Core.Infraestructure.Connection;
using SocialModule.Core.Infraestructure.ItemRequest;
using SocialModule.Core.Infraestructure.Messages;
using SocialModule.Core.Processors.Connection;
using Tests.Social;
using UniRx;
using UnityEngine;
using Xunit;
using AnalyticsEvent = SocialModule.Core.Domain.Events.AnalyticsEvent;
using static Tests.Helpers;

namespace Tests.SocialModule
{
    /// <summary>
    /// The clan chat follows the player's clan, as the social service joins the clan module
    /// (AlmeNix) and the chat: a player without a clan has no chat; joining a clan pins its
    /// conversation and connects; being expelled unpins it and disconnects.
    /// </summary>
    public class ClanChatTests
    {
        [Fact]
        public void JoiningAClanOpensItsChatAndBeingExpelledClosesIt()
        {
            FrameLoop.Reset();
            // Starts from an empty clan repository; the first assertion, that Connect alone makes
            // no chat call, relies on the player having no clan yet.
            ClanProvider.ProvideClanRepository().Remove();
            var chat = new Chat();
            var social = new SocialService(new AlmeNixService(new AlmenixServerMessages()), chat, new Battles(),
                new ConnectionService(new OpenSocket(), new Pong(), Scheduler.Immediate, Scheduler.MainThread,
                    Scheduler.Immediate, new Online()),
                new DummyItemRequestService(), new Subject<AnalyticsEvent>(), new UserInfoRepositoryPlayerPrefs(),
                () => new MemberContextMenuItem[0], new FeatureToggle(), () => null);

            // The "42" passed here is the username the chat is later connected with, as "connect
            // 42" shows.
            social.Connect("42", "pw", new List<string>());
            Assert.Empty(chat.Calls);

            // The chat is pinned by the conversation id, conv1, not the clan id, c1, and the pin
            // comes before the connect.
            ClanProvider.ProvideClanSubject().OnNext(ClanEvent.BuildFromNewClan("c1", "conv1"));
            Assert.Equal(new[] { "pin conv1", "connect 42" }, chat.Calls);

            // Expulsion reverses the order of joining: unpin first, then disconnect; the earlier
            // calls stay in the list.
            ClanProvider.ProvideClanSubject().OnNext(ClanEvent.BuildFromExpelClan());
            Assert.Equal(new[] { "pin conv1", "connect 42", "unpin", "disconnect" }, chat.Calls);
            // Tears the social service down after the assertions so its subscriptions end with the
            // test.
            social.Disconnect();
        }

        private class Chat : ChatService
        {
            /// <summary>
            /// Each recorded entry is the action name followed, where there is one, by its
            /// argument, so the assertions read the whole sequence as plain strings.
            /// </summary>
            public readonly List<string> Calls = new List<string>();

            public void Connect(string username, string password) { Calls.Add("connect " + username); }
            public void PinAndSyncConversation(string conversationId) { Calls.Add("pin " + conversationId); }
            public void UnpinConversation() { Calls.Add("unpin"); }
            public void Disconnect() { Calls.Add("disconnect"); }
            public void Init() { }
            public void PinConversation(string conversationId) { }
            public void OnInvisible() { }
            public void OnVisible(string referral) { }
            public void Stop() { }
            public UniRx.IObservable<AnalyticsEvent> ObserveChatAnalyticsEvents() { return Observable.Empty<AnalyticsEvent>(); }
            public UniRx.IObservable<int> ObserveClanConversationBadge(string conversationId) { return Observable.Empty<int>(); }
            public UniRx.IObservable<int> ObserveConversationsUnreadBadge() { return Observable.Empty<int>(); }
            public UniRx.IObservable<int> ObserveClanMessagesUpdates() { return Observable.Empty<int>(); }
            public UniRx.IObservable<int> GetClanConversationBadge(string conversationId) { return Observable.Empty<int>(); }
            public UniRx.IObservable<Unit> OpenChatSingle(string id, string userId) { return Observable.Empty<Unit>(); }
            public void SetPopupContainer(RectTransform popupContainer) { }
            public void AddClanConversationToParent(Transform parent, string conversationId) { }
            public void AddConversationListToParent(Transform parent) { }
            public void EnableUserProfileNavigation() { }
            public UniRx.IObservable<UserProfileView> ObserveUserClick() { return Observable.Empty<UserProfileView>(); }
            public void SetNoChatsScreenProvider(Func<GameObject> screenProvider) { }
            public void SetPinnedConversationAvatarProvider(Action<Transform, string> action) { }
            public void SetUserAvatarProvider(Action<Transform, ContactInfo> provideUserAvatarResolver) { }
            public void SetCustomMessagesObservable(UniRx.IObservable<CustomMessage> customMessagesObservable) { }
            public void SetCustomItemProvider(Func<CustomMessage, RectTransform> customItemProvider) { }
        }

        private class Battles : MatchRequestService
        {
            public void CancelBattleRequest() { }
        }

        private class OpenSocket : Socket
        {
            /// <summary>
            /// Connect succeeds at once, so the connection never holds up the chat calls.
            /// </summary>
            public UniRx.IObservable<Unit> Connect(string url, string username, string password) { return Observable.ReturnUnit(); }
            public UniRx.IObservable<Unit> Reconnect() { return Observable.ReturnUnit(); }
            public UniRx.IObservable<string> MessagesStream() { return new Subject<string>(); }
            public void Send(Request request) { }
            public UniRx.IObservable<Unit> CloseStream() { return new Subject<Unit>(); }
            public void Disconnect() { }
            public void ClearCache() { }
        }

        private class Pong : PingService
        {
            public UniRx.IObservable<Unit> Ping() { return Observable.ReturnUnit(); }
        }
    }
}
