using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Functional.Maybe;
using Recyclers.Configurations;
using Recyclers.Domain.Models;
using Recyclers.Domain.Presentations;
using Recyclers.Infraestructure.Factories;
using Recyclers.Infraestructure.Presenters;
using Recyclers.Infraestructure.Views;
using Recyclers.Utils;
using Recyclers.Utils.Collections;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests.Chat
{
    /// <summary>The stand-alone Recyclers chat library: the rows its presenter puts in a recycling view, and a received bubble.</summary>
    public class RecyclerChatTests
    {
        /// <summary>
        /// ana3 comes 60 * 23 minutes after this time, which is Tuesday 09:00, so the page spans
        /// two days.
        /// </summary>
        private static readonly DateTime Monday = new DateTime(2026, 3, 2, 10, 0, 0, DateTimeKind.Local);

        [Fact]
        public void AGroupPageGetsADaySeparatorPerDayAndAHeaderPerSenderRun()
        {
            var presenter = GroupPresenter(out var view);
            var page = Page();

            presenter.AddPage(page);

            // A day separator's id is the Unix time of that day's local midnight, written as a
            // string.
            var mondayMidnight = Monday.Date.ToUnixTime().ToString();
            var tuesdayMidnight = Monday.Date.AddDays(1).ToUnixTime().ToString();
            // Rows sort by time, with each separator first in its day. Because bo's message falls
            // between them, ana's messages split into separate runs.
            Assert.Equal(new[] { mondayMidnight, "ana1", "ana2", "bo", "me", tuesdayMidnight, "ana3" }, view.Rows.Select(r => r.Id));
            // "me" is an outgoing message, and the test expects it not to be a header even though
            // it starts a new sender.
            Assert.Equal(new[] { "ana1", "bo", "ana3" }, view.Rows.OfType<MessageView>().Where(m => m.IsHeader).Select(m => m.Id));
        }

        [Fact]
        public void RemovingARunsHeaderHandsTheHeaderOnAndTheLastMessageOfADayTakesItsSeparator()
        {
            var presenter = GroupPresenter(out var view);
            var page = Page();
            presenter.AddPage(page);

            // page[0] is ana1, the header of ana's Monday run. page[4] is ana3, Tuesday's only
            // message.
            presenter.Remove(page[0]);
            presenter.Remove(page[4]);

            // The header passes on to ana2, and the presenter must tell the view through
            // UpdateMessage so the bubble is redrawn.
            Assert.True(page[1].IsHeader);
            Assert.Contains(page[1], view.Updated);
            // With ana3 gone, Tuesday has no messages left, so its separator leaves too.
            Assert.Equal(new[] { Monday.Date.ToUnixTime().ToString(), "ana2", "bo", "me" }, view.Rows.Select(r => r.Id));
        }

        [Fact]
        public void AReceivedHeaderInAGroupShowsItsShortenedSenderInItsColourWithTheTextAndTime()
        {
            // The palette holds only red, so whichever colour the sender is given, it is expected
            // to be red.
            var colors = new List<Color> { Color.red };
            RecyclerChatProvider.SetConfiguration(new RecyclerChatConfiguration(50f, 20, 2, 26, 4, true, colors, 5));
            var bubble = new GameObject("FriendBubble", typeof(RectTransform)).AddComponent<FriendChatBubbleController>();
            bubble.ContentContainer = new GameObject("Content", typeof(RectTransform)).GetComponent<RectTransform>();
            bubble.TextPrefab = new GameObject("Label", typeof(RectTransform), typeof(Text));
            bubble.AckLabel = new GameObject("Ack").AddComponent<Text>();
            bubble.UserName = new GameObject("UserName").AddComponent<Text>();
            bubble.HorizontalLayoutGroup = bubble.gameObject.AddComponent<HorizontalLayoutGroup>();
            bubble.HeaderRectOffset = new RectOffset();
            bubble.Pointer = new GameObject("Pointer");
            // The pointer starts inactive, so the check at the end shows that UpdateState turned
            // it on for a header.
            bubble.Pointer.SetActive(false);
            var message = Message("ana1", "Anastasia", 0, "Hello there");
            message.SetAsHeader();

            bubble.UpdateState(message);

            // "Anastasia" is expected to be cut to its first five letters, followed by "...".
            Assert.Equal("Anast...", bubble.UserName.text);
            Assert.Equal(Color.red, bubble.UserName.color);
            Assert.True(bubble.Pointer.activeSelf);
            Assert.Equal(new[] { "Hello there" }, bubble.ContentContainer.GetComponentsInChildren<Text>().Select(t => t.text));
            // The message is at Monday 10:00 local time, formatted as a short time by the current
            // culture.
            Assert.Equal(Monday.ToShortTimeString(), bubble.AckLabel.text);
        }

        [Fact]
        public void AReceivedTextCutInTheMiddleOfAnEmojiShowsTheTextWithoutTheHalfEmoji()
        {
            RecyclerChatProvider.SetConfiguration(new RecyclerChatConfiguration(50f, 20, 2, 26, 4, true, new List<Color> { Color.red }, 5));
            var bubble = new GameObject("FriendBubble", typeof(RectTransform)).AddComponent<FriendChatBubbleController>();
            bubble.ContentContainer = new GameObject("Content", typeof(RectTransform)).GetComponent<RectTransform>();
            bubble.TextPrefab = new GameObject("Label", typeof(RectTransform), typeof(Text));
            bubble.AckLabel = new GameObject("Ack").AddComponent<Text>();
            bubble.UserName = new GameObject("UserName").AddComponent<Text>();
            bubble.HorizontalLayoutGroup = bubble.gameObject.AddComponent<HorizontalLayoutGroup>();
            bubble.HeaderRectOffset = new RectOffset();
            bubble.Pointer = new GameObject("Pointer");
            var message = Message("ana1", "ana", 0, "See you tomorrow \uD83D");

            bubble.UpdateState(message);

            // Only the half surrogate is dropped. The trailing space before it stays.
            Assert.Equal(new[] { "See you tomorrow " }, bubble.ContentContainer.GetComponentsInChildren<Text>().Select(t => t.text));
        }

        private static ChatMessagesPresenter GroupPresenter(out RecyclingView view)
        {
            // The proxy implements RecyclerChatView and routes every call to RecyclingView.Invoke.
            // It is cast through object to reach the Rows and Updated lists.
            var proxy = DispatchProxy.Create<RecyclerChatView, RecyclingView>();
            view = (RecyclingView) (object) proxy;
            return new ChatMessagesPresenter(true, new RecyclerChatPresenter(proxy));
        }

        private static List<MessageView> Page()
        {
            return new List<MessageView>
            {
                Message("ana1", "ana", 0, "hi"),
                Message("ana2", "ana", 1, "there"),
                Message("bo", "bo", 5, "hey"),
                Message("me", "me", 6, "hello", ChatItemType.MessageOut),
                Message("ana3", "ana", 60 * 23, "morning"),
            };
        }

        /// <summary>
        /// Every message belongs to "clan", uses the sender as both id and name, and is incoming
        /// unless a type is given.
        /// </summary>
        private static MessageView Message(string id, string sender, int minutes, string body, ChatItemType type = ChatItemType.MessageIn)
        {
            return new MessageView(id, "clan", sender, sender, body, Monday.AddMinutes(minutes).ToUnixTime(), type);
        }

        /// <summary>A recycling chat view keeping its rows in the library's order; only what ChatMessagesPresenter asks of it.</summary>
        public class RecyclingView : DispatchProxy
        {
            public readonly List<ChatItem> Rows = new List<ChatItem>();
            public readonly List<MessageView> Updated = new List<MessageView>();

            /// <summary>
            /// The dispatch goes by method name. item is the first argument when that argument is a
            /// ChatItem, and null otherwise, such as Remove's string id or HasMessageOfTheDay's
            /// DateTime.
            /// </summary>
            protected override object Invoke(MethodInfo method, object[] args)
            {
                var item = args.Length > 0 ? args[0] as ChatItem : null;
                switch (method.Name)
                {
                    case "AddPage":
                        // Rows are sorted after every insert, so they keep the comparer's order
                        // whatever order the presenter adds them in.
                        Rows.AddRange((IEnumerable<ChatItem>) args[0]);
                        Rows.Sort(ChatListComparer.GreaterThan);
                        return null;
                    case "Add":
                        Rows.Add(item);
                        Rows.Sort(ChatListComparer.GreaterThan);
                        return null;
                    case "Remove":
                        // Remove receives an id string, not an item, and drops every row with that
                        // id.
                        Rows.RemoveAll(row => row.Id == (string) args[0]);
                        return null;
                    case "UpdateMessage":
                        // Updates are only recorded. The rows themselves are left as they are.
                        Updated.Add((MessageView) item);
                        return null;
                    case "ContainsItem":
                        return Rows.Contains(item);
                    case "HasMessageOfTheDay":
                        // A day matches when a message's date at midnight equals the Date part of
                        // the given DateTime.
                        return Rows.OfType<MessageView>().Any(m => m.GetDate().ToMidnight() == ((DateTime) args[0]).Date);
                    case "GetOldestMessage":
                        // The first MessageView in sorted order is the oldest. Separators are
                        // skipped, and an empty view gives null before wrapping.
                        return Rows.OfType<MessageView>().FirstOrDefault().ToMaybe();
                    case "FindNewestItem":
                        return Rows.LastOrDefault().ToMaybe();
                    case "FindPreviousItem":
                        // The previous item is the last row that sorts before item. The next item
                        // is the first row that sorts after it.
                        return Rows.LastOrDefault(row => ChatListComparer.GreaterThan(row, item) < 0).ToMaybe();
                    case "FindNextItem":
                        return Rows.FirstOrDefault(row => ChatListComparer.GreaterThan(row, item) > 0).ToMaybe();
                }

                // Any view member not modelled here throws with its name, so a call the presenter
                // starts making shows up at once.
                throw new NotSupportedException(method.Name);
            }
        }
    }
}
