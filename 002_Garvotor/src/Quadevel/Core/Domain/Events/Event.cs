/*
 * Wraps one EventData payload and forwards type, date, id and chat-event queries to it. Static
 * builders choose the payload class. User-added, user-removed, user-left and delete-message events
 * also set ConversationId, while the delete-conversation builder leaves it null and keeps the id
 * only inside its payload. The Is methods compare the payload's event type.
 */
using System;

namespace Quadevel.Core.Domain.Events
{
    public class Event
    {
        /// <summary>
        /// A single shared instance whose payload reports type Unknown, date 0 and not a chat
        /// event.
        /// </summary>
        public static Event Empty = new Event(new EmptyData());

        private Event(EventData data)
        {
            Data = data;
        }

        public string ConversationId { get; private set; }

        public EventData Data { get; private set; }

        public static Event BuildForDeleteMessageEvent(string conversationId, string id, string date, string messageId)
        {
            return new Event(new DeleteMessageEventData(id, date, messageId))
            {
                ConversationId = conversationId
            };
        }

        public EventType GetEventType()
        {
            return Data.GetEventType();
        }

        public EventData GetData()
        {
            return Data;
        }

        public static Event BuildForDeleteConversationEvent(string conversationId, string date)
        {
            // ConversationId stays null here; read it from the DeleteConversationEventData payload
            // instead.
            return new Event(new DeleteConversationEventData(conversationId, date));
        }

        public bool IsChatEvent()
        {
            return Data.IsChatEvent();
        }

        public static Event BuildForAddedConversationUser(string conversationId, string date, string targetUser, string userId)
        {
            return new Event(new AddedConversationUserEventData(date, targetUser, userId))
            {
                ConversationId = conversationId
            };
        }

        public static Event BuildForRemovedConversationUser(string conversationId, string date, string targetUser, string userId)
        {
            // This builder and the user-left builder both use RemovedUserEventData and differ only
            // in the event type passed in, which IsFromUserNeedsToBeRemoved treats alike.
            return new Event(new RemovedUserEventData(date, targetUser, userId, EventType.RemovedConversationUser))
            {
                ConversationId = conversationId
            };
        }

        public static Event BuildForUserLeftConversationUser(string conversationId, string date, string targetUser, string userId)
        {
            return new Event(new RemovedUserEventData(date, targetUser, userId, EventType.UserLeftConversation))
            {
                ConversationId = conversationId
            };
        }

        public bool IsFromConversationAdded()
        {
            return EventType.AddedConversationUser.Equals(Data.GetEventType());
        }

        public bool IsFromConversationDeleted()
        {
            return EventType.DeleteConversation.Equals(Data.GetEventType());
        }

        public bool IsFromUserNeedsToBeRemoved()
        {
            return EventType.RemovedConversationUser.Equals(Data.GetEventType()) || EventType.UserLeftConversation.Equals(Data.GetEventType());
        }

        public long GetDate()
        {
            return Data.GetDate();
        }

        public string GetId()
        {
            return Data.GetId();
        }
    }
}
