/*
 * List view of chat items. Besides adding, updating, re-keying and removing items, it answers
 * queries about neighbours of an item, the newest item, the oldest message, the newest read
 * message, whether an item is present, and whether the list is near the bottom or visible. Lookups
 * that may find nothing return a Maybe.
 */
using Quadevel.Presentation.Chat.Model;
using Quadevel.Presentation.Chat.View.Items;
using Functional.Maybe;

namespace Quadevel.Presentation.Chat.View
{
    public interface MessagesView
    {
        void DeleteMessage(MessageView messageView);
        void ReplaceId(MessageView messageView, string oldId);
        void UpdateMessage(MessageView messageView);
        void AddItem(ChatItem item);
        /// <summary>
        /// Takes a string rather than a ChatItem.
        /// </summary>
        void Remove(string item);
        void UpdateUnreadSeparator(UnreadSeparator unreadSeparator);

        /// <summary>
        /// Takes the midnight value as a long, the same type that ChatItem.GetDate returns.
        /// </summary>
        bool HasMessageOnView(long midnight);
        Maybe<ChatItem> FindNextItem(ChatItem item);
        Maybe<ChatItem> FindPreviousItem(ChatItem item);
        bool IsNearFromBottom();
        Maybe<ChatItem> FindNewestItem();
        void ShowLoading();
        bool ContainsItem(ChatItem item);
        Maybe<MessageView> GetOldestMessage();
        void RemoveUnreadSeparator();
        bool IsVisible();
        Maybe<MessageView> GetNewestMessageRead();
    }
}
