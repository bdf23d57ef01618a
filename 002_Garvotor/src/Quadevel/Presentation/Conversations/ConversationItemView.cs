/*
 * Row view for one conversation in the list. It sets the name, a pinned or regular idle background
 * and the time text. The last message appears as text or emojis, which can be cleaned and have
 * their children sorted. It also handles the clock or check icon, the unread count, the pinned
 * icon, a user or pinned-conversation avatar, and hiding the context menu.
 */
using Quadevel.Presentation.Conversations.Model;
using System.Collections.Generic;

namespace Quadevel.Presentation.Conversations
{
    public interface ConversationItemView
    {
        void SetConversationName(string name);
        void SetPinedIdleBackgroundColor();
        void SetRegularIdleBackgroundColor();
        void SetLastMessageText(string lastMessageBody);
        void SetTimeText(string getConversationFormat);
        void ShowClockIcon();
        void ShowCheckIcon();
        void HideCheck();
        void SetUnreads(int modelUnreadMessages);
        void HideUnreads();
        void RenderUserAvatar(ContactInfo interlocutor);
        void RenderPinnedConversationAvatar(string modelId);
        void HideContextMenu();
        void ShowPinnedIcon();
        void HidePinnedIcon();
        void SetLastMessageEmoji(IEnumerable<string> emojisList);
        void CleanLastMessage();
        void SortLastMessageChilds();
    }
}
