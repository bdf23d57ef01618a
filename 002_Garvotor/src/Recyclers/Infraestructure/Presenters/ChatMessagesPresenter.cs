/*
 * Wraps a recycler list presenter and adds two layers on top of it: a DateSeparator item for each
 * calendar day that has items, and header flags on MessageView items so that in group
 * conversations only the first message of a run from one sender is a header. Pages and single
 * items pass through date and header evaluation before they reach RecyclerChatPresenter, and
 * removals repair the neighbouring headers and drop a day's separator once its last message is
 * gone. The separator dictionary and currentHeader are shared across calls, so the order of Add
 * and AddPage calls shapes the header decisions.
 */
using System;
using System.Collections.Generic;
using Functional.Maybe;
using Recyclers.Domain.Models;
using Recyclers.Utils;
using Recyclers.Utils.Collections;
using UniRx;

namespace Recyclers.Infraestructure.Presenters
{
    public class ChatMessagesPresenter
    {
        /// <summary>
        /// Keyed by the Unix time of local midnight, so each calendar day has at most one
        /// separator; entries are added only through CreateDateSeparator.
        /// </summary>
        private readonly Dictionary<long, DateSeparator> dateSeparators = new Dictionary<long, DateSeparator>();

        private readonly RecyclerChatPresenter recyclerChatPresenter;
        private readonly bool isConversationGroup;
        /// <summary>
        /// Header of the sender run being built; cleared whenever a separator or a non-message item
        /// breaks the run.
        /// </summary>
        private Maybe<MessageView> currentHeader;

        public ChatMessagesPresenter(bool isConversationGroup, RecyclerChatPresenter recyclerChatPresenter)
        {
            this.isConversationGroup = isConversationGroup;
            this.recyclerChatPresenter = recyclerChatPresenter;
        }

        /// <summary>
        /// Separators are registered and placed into the list before their day's items, and header
        /// evaluation runs in input order, before the page is sorted with
        /// ChatListComparer.GreaterThan and handed over in one call.
        /// </summary>
        public void AddPage(IEnumerable<ChatItem> chatItems)
        {
            var itemsToAdd = new List<ChatItem>();
            foreach (var item in chatItems) {
                var dateMidnightLong = item.GetDate().ToMidnight().ToUnixTime();
                // A new day starts a new run, so the header is reset before the separator is
                // queued.
                if (!dateSeparators.ContainsKey(dateMidnightLong)) {
                    ResetCurrentHeader();
                    itemsToAdd.Add(CreateDateSeparator(item));
                }

                if (item is MessageView) {
                    EvaluateHeader(item as MessageView);
                } else {
                    ResetCurrentHeader();
                }
                itemsToAdd.Add(item);
            }
            itemsToAdd.Sort(ChatListComparer.GreaterThan);

            recyclerChatPresenter.AddPage(itemsToAdd);
        }

        /// <summary>
        /// Both branches check the day separator first, because a newly created separator resets
        /// currentHeader before the message is evaluated.
        /// </summary>
        public void Add(ChatItem item)
        {
            if (item is MessageView) {
                EvaluateDateSeparators(item);
                EvaluateHeader(item as MessageView);
                recyclerChatPresenter.Add(item);
            } else {
                EvaluateDateSeparators(item);
                ResetCurrentHeader();
                recyclerChatPresenter.Add(item);
            }
        }

        public void Remove(ChatItem itemToRemove)
        {
            if (itemToRemove is MessageView) {
               var message = itemToRemove as MessageView;

                recyclerChatPresenter.Remove(message.Id);

                // Headers are only regrouped in group conversations; when the previous item is not
                // a same-sender message, VerifyGrouping repairs the items on both sides.
                if (isConversationGroup) {
                    recyclerChatPresenter.FindPreviousItem(message)
                        .Where(i => i is MessageView)
                        .Cast<ChatItem, MessageView>()
                        .Where(m => m.IsSameSender(message))
                        .Do(m => {
                            VerifyNextItem(m, me => {
                                message.SetAsNotHeader();
                                recyclerChatPresenter.UpdateMessage(message);
                            });
                        })
                        .DoWhenAbsent(() => VerifyGrouping(message));
                }
                
                // The separator stays while the recycler still holds any message from that day;
                // otherwise the indexer expects an entry for that midnight and throws
                // KeyNotFoundException if there is none.
                var dateMidnight = message.GetMidnightDate();
                if (recyclerChatPresenter.HasMessageOfTheDay(dateMidnight.ToDateTime())) {
                    return;
                }
                recyclerChatPresenter.Remove(dateSeparators[dateMidnight].Id);
                dateSeparators.Remove(dateMidnight);    
            } else {
                recyclerChatPresenter.Remove(itemToRemove.Id);
            }
        }

        private void EvaluateDateSeparators(ChatItem chatItem)
        {
            GetDateSeparatorFor(chatItem)
                .DoWhenAbsent(() => CreateAndAddDateSeparator(chatItem));
        }

        private void CreateAndAddDateSeparator(ChatItem message)
        {
            ResetCurrentHeader();
            recyclerChatPresenter.Add(CreateDateSeparator(message));
        }

        /// <summary>
        /// Dictionary.Add throws if the day already has an entry, so callers check for an existing
        /// separator first.
        /// </summary>
        private DateSeparator CreateDateSeparator(ChatItem message)
        {
            var dateMidnightLong = message.GetDate().ToMidnight().ToUnixTime();
            var dateSeparator = new DateSeparator(dateMidnightLong);
            dateSeparators.Add(dateMidnightLong, dateSeparator);
            return dateSeparator;
        }

        private Maybe<DateSeparator> GetDateSeparatorFor(ChatItem chatItem)
        {
            var dateMidnightLong = chatItem.GetDate().ToMidnight().ToUnixTime();
            return dateSeparators.ContainsKey(dateMidnightLong)
                ? dateSeparators[dateMidnightLong].ToMaybe()
                : Maybe<DateSeparator>.Nothing;
        }

        private void ResetCurrentHeader()
        {
            currentHeader = Maybe<MessageView>.Nothing;
        }

        /// <summary>
        /// Items already in the list and non-group chats keep their current flags; outgoing
        /// messages are never headers and end the run.
        /// </summary>
        private void EvaluateHeader(MessageView message)
        {
            if (recyclerChatPresenter.ContainsItem(message) || !isConversationGroup) {
                return;
            }

            if (message.ChatItemType.Equals(ChatItemType.MessageOut)) {
                message.SetAsNotHeader();
                currentHeader = Maybe<MessageView>.Nothing;
                return;
            }

            // Where yields Nothing for a different sender, which sends control to the DoWhenAbsent
            // branch. Example: a header sent at 10:05 and an incoming message from the same sender
            // at 10:00 make the 10:00 message the header and demote the 10:05 one.
            currentHeader
                .Where(currHeader => currHeader.IsSameSender(message))
                .Do(currHeader => {
                    if (IsNewerMessage(message, currHeader))
                        message.SetAsNotHeader();
                    else{
                        message.SetAsHeader();
                        currentHeader = message.ToMaybe();
                        currHeader.SetAsNotHeader();
                        recyclerChatPresenter.UpdateMessage(currHeader);
                    }
                })
                .DoWhenAbsent(() => {
                    // The message defaults to header. A same-day message older than the list's
                    // oldest header from the same sender takes over that role. Otherwise, a newer
                    // message that follows a same-sender newest item continues that run.
                    var isHeader = true;
                    var oldestMessage = recyclerChatPresenter.GetOldestMessage();
                    oldestMessage
                        .Where(oldest => message.GetDate() < oldest.GetDate() && AreFromSameDay(message, oldest))
                        .Where(oldest => oldest.IsHeader && oldest.IsSameSender(message))
                        .Do(oldest => {
                            oldest.SetAsNotHeader();
                            recyclerChatPresenter.UpdateMessage(oldest);
                        })
                        .DoWhenAbsent(() => {
                            recyclerChatPresenter.FindNewestItem()
                                .Where(item => item is MessageView)
                                .Select(item => item as MessageView)
                                .Where(last => last.IsSameSender(message) && IsNewerMessage(message, last))
                                .Do(_ => isHeader = false);
                        });
                    if (isHeader) {
                        message.SetAsHeader();
                        currentHeader = message.ToMaybe();
                    } else {
                        message.SetAsNotHeader();
                    } 
                });
        }

        private static bool AreFromSameDay(MessageView message, MessageView oldest)
        {
            return message.GetDate().ToMidnight().Equals(oldest.GetDate().ToMidnight());
        }

        /// <summary>
        /// True when m was sent before message.
        /// </summary>
        private static bool IsNewerMessage(MessageView message, MessageView m)
        {
            return m.SentAt.CompareTo(message.SentAt) < 0;
        }
        
        /// <summary>
        /// If the previous item and the next item are messages from the same sender, the next
        /// message continues that run and is demoted. Otherwise, a same-sender message after this
        /// one is promoted to header.
        /// </summary>
        private void VerifyGrouping(MessageView message){
            recyclerChatPresenter.FindPreviousItem(message)
                .Where(i => i is MessageView)
                .Cast<ChatItem, MessageView>()
                .SelectMany(_ => recyclerChatPresenter.FindNextItem(message), UniRx.Tuple.Create)
                .Where(tuple => tuple.Item2 is MessageView)
                .Where(tuple => tuple.Item1.IsSameSender(tuple.Item2 as MessageView))
                .Do(tuple => {
                    var nextMessage = tuple.Item2 as MessageView;
                    nextMessage.SetAsNotHeader();
                    recyclerChatPresenter.UpdateMessage(nextMessage);
                })
                .DoWhenAbsent(() => {
                    VerifyNextItem(message, me => {
                        me.SetAsHeader();
                        recyclerChatPresenter.UpdateMessage(me);
                    });
                });
        }    

        /// <summary>
        /// Runs doAction only when the following item is a MessageView from the same sender as
        /// message.
        /// </summary>
        private void VerifyNextItem(MessageView message, Action<MessageView> doAction)
        {
            recyclerChatPresenter.FindNextItem(message)
                .Where(i => i is MessageView)
                .Cast<ChatItem, MessageView>()
                .Where(m => m.IsSameSender(message))
                .Do(doAction);
        }
    }
}
