using Quadevel.Core.Domain.Messages;

namespace Quadevel.Core.Domain.Events
{
    /// <summary>
    /// Event for a conversation's unread count, either updated from a definition or deleted.
    /// </summary>
    public class UnreadsEvent
    {
        private const string Updated = "unreadUpdated";
        private const string Deleted = "unreadDeleted";

        private readonly string eventName;
        private readonly UnreadDefinition unreadDefinition;
        private readonly int unreads;
        private readonly string conversationId;

        private UnreadsEvent(string eventName, UnreadDefinition unreadDefinition, string conversationId, int unreads)
        {
            this.eventName = eventName;
            this.unreadDefinition = unreadDefinition;
            this.conversationId = conversationId;
            this.unreads = unreads;
        }

        public static UnreadsEvent Update(UnreadDefinition unreadDefinition)
        {
            return new UnreadsEvent(Updated, unreadDefinition, unreadDefinition.ConversationId, unreadDefinition.Unreads);
        }

        /// <summary>
        /// A delete carries no definition: GetUnreadDefinition returns null and GetUnreads returns
        /// 0.
        /// </summary>
        public static UnreadsEvent Delete(string conversationId)
        {
            return new UnreadsEvent(Deleted, null, conversationId, 0);
        }

        public string GetConversationId()
        {
            return conversationId;
        }

        public UnreadDefinition GetUnreadDefinition()
        {
            return unreadDefinition;
        }

        public int GetUnreads()
        {
            return unreads;
        }

        public bool IsUpdated()
        {
            return Updated.Equals(eventName);
        }

        public bool IsDeleted()
        {
            return Deleted.Equals(eventName);
        }
    }
}
