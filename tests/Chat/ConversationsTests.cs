/*
 * Tests conversations against a ChatPeer or, where no server is needed, an in-memory repository.
 * The tests cover: the unread badge and marking as read, a group conversation pushed by the
 * server, pinning and unpinning, opening a single chat, listing and accent-blind search, delete
 * through the context menu and its popup, and drafts. Waits rely on WaitUntil, WaitForMessage and
 * Collect, which poll or block for a bounded time because the chat works on other threads.
 * SingleWith builds a conversation that includes bob, the user Connect signs in as.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Xml.Linq;
using Functional.Maybe;
using Quadevel.Core.Configurations;
using Quadevel.Core.Domain.Contacts;
using Quadevel.Core.Domain.Conversations;
using Quadevel.Core.Infrastructure.Conversations.inmemory;
using Quadevel.Core.Infrastructure.Factories;
using Quadevel.Presentation.Navigators;
using Quadevel.Presentation.Conversations.Model;
using Quadevel.Presentation.Views;
using Garvotor.I18n;
using UnityEngine;
using UniRx;
using Xunit;
using static Tests.Chat.MessagesTests;

namespace Tests.Chat
{
    public class ConversationsTests
    {
        private static readonly XNamespace Client = "jabber:client";

        [Fact]
        public void AMessageFromAnotherUserCountsUnreadOnTheBadgeUntilTheConversationIsMarkedRead()
        {
            Factory.Flush();
            using (var peer = new ChatPeer(_ => null))
            {
                Factory.ProvideStart().Execute();
                peer.Connect();
                IConversationRepository conversations = Factory.Get<IConversationRepository>();
                // The conversation is stored before the message arrives, so the unread count and
                // the last message land on this stored conversation.
                conversations.Put(SingleWith("alice", "c2"));
                var badge = new List<int>();
                // The badge can emit on another thread, so the list is locked here and in Last.
                Factory.ProvideConversationsUnreadBadgeObservable().Subscribe(count => { lock (badge) { badge.Add(count); } });

                peer.Push("<message type='chat' id='m1' from='c2@127.0.0.1'><sender><id>alice</id></sender><body>hi</body><ack xmlns='com:garvotor:ack' messageId='m1'><delivered time='1700000001000'/></ack></message>");

                Assert.Equal("hi", WaitForMessage("m1").Body);
                // Both conditions are polled together because the stored count and the badge are
                // updated separately.
                WaitUntil(() => Stored("c2").UnreadMessages == 1 && Last(badge) == 1);
                Assert.Equal("m1", Stored("c2").LastMessage.Value.MessageId);

                // Collect blocks until the action completes, or for up to one second, before the
                // read state is checked.
                Collect(Factory.ProvideMarkConversationAsRead().Execute("c2"));

                Assert.Equal(0, Stored("c2").UnreadMessages);
                WaitUntil(() => Last(badge) == 0);
                Assert.True(WaitForMessage("m1").IsRead());
                // Marking as read sends an ack stanza, and it is addressed to the conversation's
                // JID, not to the sender alice.
                XElement read = peer.WaitFor(s => s.Element(XName.Get("ack", "com:garvotor:ack")) != null);
                Assert.Equal("c2@127.0.0.1", read.Attribute("to").Value);
            }
        }

        [Fact]
        public void AGroupConversationTheServerGivesWithoutAdminsIsStoredWithItsMembers()
        {
            Factory.Flush();
            using (var peer = new ChatPeer(_ => null))
            {
                Factory.ProvideStart().Execute();
                peer.Connect();

                // The peer pushes this result without the client having sent a matching request.
                // It lists three users and no admins, which is why three participants are
                // expected.
                peer.Push("<iq type='result' id='q1'><conversation xmlns='com:garvotor:conversation'><id>g9</id><type>GROUP</type><users>bob,alice,carol</users><name>trivia club</name></conversation></iq>");

                // FindByRemoteId is polled because the pushed stanza is handled on another thread.
                WaitUntil(() => Collect(Factory.Get<IConversationRepository>().FindByRemoteId("g9")).Count == 1);
                Assert.Equal("trivia club", Stored("g9").Name);
                Assert.Equal(3, Stored("g9").Participants.Count);
            }
        }

        [Fact]
        public void PinningAConversationStoresItPinnedAndAsksTheServerWhatChangedUnpinningDropsIt()
        {
            Factory.Flush();
            using (var peer = new ChatPeer(_ => null))
            {
                Factory.ProvideStart().Execute();
                peer.Connect();
                Factory.Get<IConversationRepository>().Put(SingleWith("carol", "clan-1"));

                Conversation pinned = Collect(Factory.ProvidePinAndSyncConversation().Execute("clan-1")).Single();

                Assert.True(pinned.IsPinned());
                Assert.True(Stored("clan-1").IsPinned());
                Assert.Equal("clan-1", Configuration.PinnedConversationId.Value);
                // Pinning also sends a sync query to the server. This waits for that stanza to
                // arrive.
                peer.WaitFor(s => s.Element(XName.Get("query", "garvotor:iq:sync")) != null);

                var deleted = new List<ConversationEvent>();
                // The subscription is made before unpinning, so the deletion event the unpin
                // raises is captured.
                Factory.ProvideConversationObservable().Where(e => e.IsConversationDeleted()).Subscribe(deleted.Add);
                Collect(Factory.ProvideUnpinConversation().Execute());

                Assert.Equal("clan-1", deleted.Single().GetConversationId());
                Assert.Empty(Collect(Factory.Get<IConversationRepository>().FindByRemoteId("clan-1")));
                Assert.False(Configuration.PinnedConversationId.HasValue);
            }
        }

        [Fact]
        public void OpeningTheChatWithAUserOpensTheSingleConversationAlreadyHeldWithThem()
        {
            Factory.Flush();
            FrameLoop.Reset();
            // With no session started, GetOrInstanciate supplies an in-memory repository, so this
            // test needs no ChatPeer.
            Factory.ProvideContactRepository().Put(new Contact("alice", "Alice", "alice", string.Empty, 0, false, false));
            Factory.GetOrInstanciate<IConversationRepository>(() => new InMemoryConversationRepository()).Put(SingleWith("alice", "c5"));

            Factory.ProvideOpenChatSingle().Execute("alice", "profile").Subscribe();
            // Five frames give the open chat action the main thread time to reach the navigator.
            FrameLoop.RunFrames(5);

            // The cast to Navigator is needed to read the open conversation id and the referral
            // the action set.
            var navigator = (Navigator)Factory.ProvideNavigator();
            Assert.Equal("c5", navigator.OpenConversationId.Value);
            Assert.Equal("profile", navigator.Referral);
        }

        [Fact]
        public void TheConversationListHoldsEveryConversationAndItsSearchIgnoresAccents()
        {
            Factory.Flush();
            var conversations = Factory.GetOrInstanciate<IConversationRepository>(() => new InMemoryConversationRepository());
            conversations.Put(new ConversationBuilder().RemoteId("g1").Group().Name("los alvarez").Build());
            conversations.Put(new ConversationBuilder().RemoteId("g2").Group().Name("trivia club").Build());

            Assert.Equal(new[] { "g1", "g2" }, Collect(Factory.ProvideGetAllConversations().Execute()).Select(c => c.RemoteId).OrderBy(id => id));
            // The search term starts with Á (U+00C1) in upper case, while the stored name is lower
            // case and unaccented. Only g1 matches, so the search ignores accents and case, and it
            // matches a word inside the name.
            Assert.Equal(new[] { "g1" }, Factory.ProvideGetConversationsByName().Execute("\u00c1lvarez"));
        }

        [Fact]
        public void DeletingAConversationFromItsMenuAsksFirstAndOnOkRemovesItHereAndOnTheServer()
        {
            Factory.Flush();
            FrameLoop.Reset();
            // The Texts set up here return each key as is, so the popup's description can be
            // compared with the key itself.
            I18N.Init(new Texts());
            using (var peer = new ChatPeer(_ => null))
            {
                Factory.ProvideStart().Execute();
                peer.Connect();
                Conversation conversation = SingleWith("erin", "c6");
                Factory.Get<IConversationRepository>().Put(conversation);
                var deleted = new List<ConversationEvent>();
                Factory.ProvideConversationObservable().Where(e => e.IsConversationDeleted()).Subscribe(e => { lock (deleted) { deleted.Add(e); } });

                // The menu item with id CMDelete is invoked directly, without any view, on a view
                // model built from the stored conversation.
                Factory.ProvideConversationContextMenuItems().Single(item => item.Id == "CMDelete").OnClickAction(ConversationViewModel.From(conversation));
                var popup = Object.FindObjectOfType<GenericPopupController>();
                Assert.Equal("TID_DELETE_CONVERSATION", popup.Description.text);
                // The conversation is still stored while the popup waits, so nothing is removed
                // before OK is pressed.
                Assert.Single(Collect(Factory.Get<IConversationRepository>().FindByRemoteId("c6")));
                popup.BtnOk.onClick.Invoke();

                WaitUntil(() => { lock (deleted) { return deleted.Count == 1; } });
                peer.WaitFor(s => s.Element(XName.Get("delete", "com:garvotor:conversation")) != null);
                Assert.Empty(Collect(Factory.Get<IConversationRepository>().FindByRemoteId("c6")));
            }
        }

        /// <summary>
        /// Returns the key unchanged and ignores any replacement values.
        /// </summary>
        internal class Texts : Garvotor.I18n.I18nTexts
        {
            public string GetText(string key)
            {
                return key;
            }

            public string GetText(string key, params object[] replaceObj)
            {
                return key;
            }
        }

        [Fact]
        public void ADraftLeftInAConversationComesBackWhenItIsOpenedAgain()
        {
            Factory.Flush();

            Collect(Factory.ProvideSaveDraftByConversationId().Execute("c3", "see you at"));

            Assert.Equal(new[] { "see you at" }, Collect(Factory.ProvideGetDraftByConversationId().Execute("c3")));
            // A conversation with no saved draft yields no value at all, not an empty string.
            Assert.Empty(Collect(Factory.ProvideGetDraftByConversationId().Execute("c4")));
        }

        /// <summary>
        /// Builds a single conversation whose participants are the given user and bob. All three
        /// string arguments of the user's contact are the user id.
        /// </summary>
        internal static Conversation SingleWith(string userId, string conversationId)
        {
            var contact = new Contact(userId, userId, userId, string.Empty, 0, false, false);
            return new ConversationBuilder().RemoteId(conversationId).Single()
                .Participant(Participant.FromSingle(contact, conversationId))
                .Participant(Participant.FromSingle(new Contact("bob", "bob", "bob", string.Empty, 0, false, false), conversationId))
                .Build();
        }

        /// <summary>
        /// Single throws unless exactly one conversation has that remote id.
        /// </summary>
        internal static Conversation Stored(string conversationId)
        {
            return Collect(Factory.Get<IConversationRepository>().FindByRemoteId(conversationId)).Single();
        }

        /// <summary>
        /// Returns -1 when nothing has been emitted yet, so a wait for a count of 0 cannot pass
        /// before the badge has reported anything.
        /// </summary>
        private static int Last(List<int> values)
        {
            lock (values)
            {
                return values.Count == 0 ? -1 : values[values.Count - 1];
            }
        }

        /// <summary>
        /// Polls up to 2000 times, 10 ms apart. It then checks the condition once more through
        /// xUnit, so a timeout shows up as an assertion failure.
        /// </summary>
        internal static void WaitUntil(System.Func<bool> condition)
        {
            for (int i = 0; i < 2000 && !condition(); i++)
            {
                Thread.Sleep(10);
            }
            Assert.True(condition());
        }
    }
}
