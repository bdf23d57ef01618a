/*
 * Conversation list event callbacks, extending the chat option events with chat list and new chat
 * views.
 */
using Quadevel.Core.Infrastructure.Conversations.Events.Params;
using Quadevel.Core.Infrastructure.Events;
using UnityEngine;

namespace Quadevel.Core.Infrastructure.Conversations.Events
{
    public interface IConversationEvents : IChatOptionEvents {
        void OnViewChatList(ViewChatListEventParam viewChatListEventParam);
        void OnViewNewChat(ViewNewChatEventPrams viewNewChatEventPrams);
    }
}
