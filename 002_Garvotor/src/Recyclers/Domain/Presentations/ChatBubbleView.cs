/*
 * Chat message bubble: content is built from labels and emoji groups after clearing children, and
 * pointer, sender name, status icon, ack time and user color are set per MessageView.
 */
using System.Collections.Generic;
using Recyclers.Domain.Models;

namespace Recyclers.Domain.Presentations
{
    public interface ChatBubbleView
    {
        void DestroyChildren();
        void UpdateAck(string shortTimeString);
        void ShowPointer();
        void HidePointer();
        void ShowSenderName(string messageUserName);
        void HideSenderName();
        void AddLabel(string text);
        void AddEmojis(IEnumerable<string> emojisList, bool isLast);
        void UpdateState(MessageView message);
        void ShowStatusIcon(MessageView message);
        void HideStatusIcon();
        void ConfigureUserColor(MessageView message);
    }
}
