using System;
using Quadevel.Core.Domain.Messages;

namespace Quadevel.Core.Domain.Events
{
    /// <summary>
    /// Wraps type specific event data; id, date and type all come from that data.
    /// </summary>
    public class EventMessage : Message
    {
        private EventMessage(EventMessageData messageData)
        {
            MessageData = messageData;
        }

        /// <summary>
        /// Left null by the delete conversation factory and by Empty; only the other factories set
        /// it.
        /// </summary>
        public string ConversationId { get; private set; }

        public EventMessageData MessageData { get; private set; }

        public string Id { get { return MessageData.GetId(); } }

        public long GetDate()
        {
            return MessageData.GetDate();
        }

        public static EventMessage BuildForDeleteMessageEvent(string conversationId, string id, string date, string messageId)
        {
            return new EventMessage(new DeleteMessageEventMessageData(id, date, messageId)) { ConversationId = conversationId };
        }

        public EventMessageType GetEventType()
        {
            return MessageData.GetEventType();
        }

        public EventMessageData GetData()
        {
            return MessageData;
        }

        public static EventMessage BuildForDeleteConversationEvent(string conversationId, string date)
        {
            // The conversation id lives in the data here instead of on ConversationId, which stays
            // null.
            return new EventMessage(new DeleteConversationEventMessageData(conversationId, date));
        }

        public bool IsChatEvent()
        {
            return MessageData.IsChatEvent();
        }

        public static EventMessage BuildForAddedConversationUser(string conversationId, string date, string targetUser, string userId)
        {
            return new EventMessage(new AddedConversationUserEventMessageData(date, targetUser, userId)) { ConversationId = conversationId };
        }

        public static EventMessage BuildForRemovedConversationUser(string conversationId, string date, string targetUser, string userId)
        {
            return new EventMessage(new RemovedUserEventMessageData(date, targetUser, userId, EventMessageType.RemovedConversationUser)) { ConversationId = conversationId };
        }

        public static EventMessage BuildForUserLeftConversationUser(string conversationId, string date, string targetUser, string userId)
        {
            return new EventMessage(new RemovedUserEventMessageData(date, targetUser, userId, EventMessageType.UserLeftConversation)) { ConversationId = conversationId };
        }

        public static EventMessage BuildForUpdateConversationAttributesEvent(string conversationId, string date, string name, string picture)
        {
            return new EventMessage(new UpdateConversationAttributeEventMessageData(date, name, picture, EventMessageType.UpdateConversationAttributes)) { ConversationId = conversationId };
        }

        public bool IsFromConversationAdded()
        {
            return EventMessageType.AddedConversationUser.Equals(MessageData.GetEventType());
        }


        public bool IsFromConversationDeleted()
        {
            return EventMessageType.DeleteConversation.Equals(MessageData.GetEventType());
        }

        /// <summary>
        /// True for both a forced removal and a user leaving, since either takes the user out of
        /// the conversation.
        /// </summary>
        public bool IsFromUserNeedsToBeRemoved()
        {
            return EventMessageType.RemovedConversationUser.Equals(MessageData.GetEventType()) ||
                   EventMessageType.UserLeftConversation.Equals(MessageData.GetEventType());
        }
        /// <summary>
        /// Shared instance with Unknown type and date 0, usable wherever an event is required but
        /// none exists.
        /// </summary>
        public static readonly EventMessage Empty = new EventMessage(new EmptyMessageData());
    }
}
