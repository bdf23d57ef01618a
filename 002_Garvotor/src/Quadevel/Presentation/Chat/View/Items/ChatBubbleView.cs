/*
 * Single chat bubble view. It can destroy its children, add labels and groups of emojis (isLast
 * flags the final group), and show or hide the pointer, sender name and status icon. UpdateState
 * applies a message and an optional conversation and returns a bool. UpdateAck sets the time
 * string and ConfigureUserColor colours the bubble per message.
 */
using Quadevel.Presentation.Chat.Model;
using Quadevel.Presentation.Conversations.Model;
using Functional.Maybe;

using System.Collections.Generic;

namespace Quadevel.Presentation.Chat.View.Items
{
    public interface ChatBubbleView
    {
        void DestroyChilds();
        void UpdateAck(string shortTimeString);
        void ShowPointer();
        void HidePointer();
        void ShowSenderName(string messageUserName);
        void HideSenderName();
        void AddLabel(string text);
        void AddEmojis(IEnumerable<string> emojisList, bool isLast);
        bool UpdateState(MessageView message, Maybe<ConversationViewModel> conversation);
        void ShowStatusIcon(MessageView message);
        void HideStatusIcon();
        void ConfigureUserColor(MessageView message);
    }
}
