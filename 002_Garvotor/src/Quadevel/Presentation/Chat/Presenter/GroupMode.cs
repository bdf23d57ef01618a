/*
 * Marks one message in each run of consecutive incoming messages from a sender as the run's
 * header. AddMessage sets each message's flag from currentHeader or, failing that, from the oldest
 * and newest items in the view, then adds it. RemoveMessage deletes a message and repairs its
 * neighbours' flags through VerifyGrouping and VerifyNextItem. Outgoing messages and separators
 * clear currentHeader, so the next incoming message opens a new run.
 */
using Quadevel.Presentation.Chat.Model;
using Quadevel.Presentation.Chat.View;
using Quadevel.Presentation.Chat.View.Items;
using Functional.Maybe;
using UniRx;

namespace Quadevel.Presentation.Chat.Presenter {

    public class GroupMode : ChatMessagesPresenter.ConversationMode {

        private readonly MessagesView view;
        /// <summary>
        /// Header of the incoming run being built. It is Nothing at start and after an outgoing
        /// message or a separator, which sends the next incoming message through the view lookups.
        /// </summary>
        private Maybe<MessageView> currentHeader = Maybe<MessageView>.Nothing;

        public GroupMode(MessagesView view) {
            this.view = view;
        }

        public void AddMessage(MessageView message) {
            // A message already in the list is ignored, so its flag is not recomputed.
            if (view.ContainsItem(message)) return;
            if (message.Type.Equals(ChatItemType.MessageOut)) {
                message.SetAsNotHeader();
                currentHeader = Maybe<MessageView>.Nothing;
                view.AddItem(message);
            } else {
                currentHeader
                    .Where((currHeader) => currHeader.IsSameSender(message))
                    .Do((currHeader) => {
                        // This is true when the header was sent strictly before the message. With
                        // a header at 10:00, a message at 10:05 joins as a plain member. A message
                        // at 9:55, or also at 10:00, takes over as header, and the old header is
                        // demoted and redrawn.
                        if (IsNewerMessage(message, currHeader)) {
                            message.SetAsNotHeader();
                        } else {
                            message.SetAsHeader();
                            currentHeader = message.ToMaybe();
                            currHeader.SetAsNotHeader();
                            view.UpdateMessage(currHeader);
                        }
                        view.AddItem(message);
                    }).DoWhenAbsent(() => {
                        var isHeader = true;
                        // Without a matching header the message defaults to header. If it predates
                        // the oldest listed message and that one is a header, the oldest loses its
                        // flag whatever its sender; otherwise the newest item decides.
                        var oldest = view.GetOldestMessage();
                        oldest.Where((_) => message.GetDate() < oldest.Value.GetDate())
                            .Where((oldst) => oldst.IsHeader)
                            .Do((oldst) => {
                                oldst.SetAsNotHeader();
                                view.UpdateMessage(oldst);
                            }).DoWhenAbsent(() => {
                                // A newest item that is a message from the same sender, sent
                                // before this one, means this message continues that run.
                                view.FindNewestItem()
                                    .Where(item => (item) is MessageView)
                                    .Select(item => (item) as MessageView)
                                    .Where((last) => last.IsSameSender(message) && IsNewerMessage(message, last))
                                    .Do((_) => isHeader = false);
                            });
                        if (isHeader) {
                            message.SetAsHeader();
                            currentHeader = message.ToMaybe();
                        } else {
                            message.SetAsNotHeader();
                        }
                        view.AddItem(message);
                    });
            }
        }

        private static bool IsNewerMessage(MessageView message, MessageView m) {
            return m.SentAt.CompareTo(message.GetDate()) < 0;
        }

        public void UpdateFromAck(MessageView message) {
            view.UpdateMessage(message);
        }

        public void AddDateSeparator(DateSeparator dateSeparator) {
            // The first incoming message after a separator starts a new run.
            currentHeader = Maybe<MessageView>.Nothing;
            view.AddItem(dateSeparator);
        }

        public void AddEventSeparator(EventSeparator eventSeparator) {
            currentHeader = Maybe<MessageView>.Nothing;
            view.AddItem(eventSeparator);
        }

        public void AddCustomItem(CustomItem customItem) {
            view.AddItem(customItem);
        }

        public void RemoveMessage(MessageView message) {
            view.DeleteMessage(message);
            // If the previous message has the same sender and the item after it shares that sender
            // too, the removed message is marked not header and passed to UpdateMessage. Any other
            // case goes to VerifyGrouping.
            view.FindPreviousItem(message)
                .Where((i) => (i) is MessageView)
                .Cast<ChatItem, MessageView>()
                .Where((m) => m.IsSameSender(message))
                .Do((m) => {
                    VerifyNextItem(m, (me) => {
                        message.SetAsNotHeader();
                        view.UpdateMessage(message);
                    });
                }).DoWhenAbsent(() => {
                    VerifyGrouping(message);
                });
        }

        private void VerifyGrouping(MessageView message) {
            // When the messages before and after share a sender, the later one is demoted so both
            // join one run; otherwise a following message from the removed message's sender
            // becomes header.
            view.FindPreviousItem(message)
                .Where((i) => (i) is MessageView)
                .Cast<ChatItem, MessageView>()
                .SelectMany((m) => view.FindNextItem(message), Tuple.Create)
                .Where((tuple) => tuple.Item2 is MessageView)
                .Where((tuple) => tuple.Item1.IsSameSender((MessageView)tuple.Item2))
                .Do((tuple) => {
                    var item = tuple.Item2 as MessageView;
                    item.SetAsNotHeader();
                    view.UpdateMessage(item);
                }).DoWhenAbsent(() => {
                    VerifyNextItem(message, (me) => {
                        me.SetAsHeader();
                        view.UpdateMessage(me);
                    });
                });
        }

        private void VerifyNextItem(MessageView message, System.Action<MessageView> doAction) {
            // doAction runs only if the next item is a message from the same sender.
            view.FindNextItem(message).Where((i) => (i) is MessageView)
                .Cast<ChatItem, MessageView>()
                .Where((m) => m.IsSameSender(message))
                .Do((doAction));
        }
    }
}
