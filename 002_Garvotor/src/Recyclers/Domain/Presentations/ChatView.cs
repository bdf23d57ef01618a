/*
 * Chat list contract: items are added singly or as a page and removed by id, lookups return Maybe
 * where an item may be absent, the unread separator can be updated or removed, and recycle events
 * are exposed as an observable. Queries report page loading, readiness, distance from the bottom
 * and whether content exceeds the viewport.
 */
using System;
using System.Collections.Generic;
using Functional.Maybe;
using Recyclers.Domain.Events;
using Recyclers.Domain.Models;
using UniRx;

namespace Recyclers.Domain.Presentations
{
    public interface ChatView
    {
        void AddPage(IEnumerable<ChatItem> page);

        void Add(ChatItem item);

        void Remove(string itemId);

        bool HasMessageOfTheDay(DateTime dateTime);

        Maybe<MessageView> GetOldestMessage();

        Maybe<ChatItem> GetOldestChatItem();

        void ShowNewestMessages();

        void UpdateUnreadSeparator(UnreadSeparator unreadSep);

        Maybe<UnreadSeparator> GetUnreadSeparator();

        void RemoveUnreadSeparator();

        /// <summary>
        /// Rekeys a message whose id changed from oldId to the MessageView's current id.
        /// </summary>
        void ReplaceId(MessageView message, string oldId);

        Maybe<ChatItem> GetNewestChatItem();

        bool IsReady();

        Maybe<ChatItem> FindNewestItem();

        bool IsFarFromBottom();

        bool ContainsItem(ChatItem item);

        /// <summary>
        /// Neighbour lookups return Maybe because the item may have no previous or next entry.
        /// </summary>
        Maybe<ChatItem> FindPreviousItem(ChatItem item);
        
        Maybe<ChatItem> FindNextItem(ChatItem item);

        IObservable<RecycleChatEvent> ObserveRecycleChatEvents();

        void UpdateMessage(MessageView messageView);

        bool IsLoadingPage();

        IList<ChatItem> GetChatItems();

        void TryToShowNewestMessages();

        bool IsContentBiggerThanViewport();

        void InitEmptyChat();

        void UpdateContactName(string contactId, string contactName);
    }
}
