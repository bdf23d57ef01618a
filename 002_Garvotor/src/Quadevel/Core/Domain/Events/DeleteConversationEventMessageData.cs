using System.Globalization;

namespace Quadevel.Core.Domain.Events
{
    /// <summary>
    /// Event for a deleted conversation; not a chat event, so it is not treated like the shown chat
    /// events.
    /// </summary>
    public class DeleteConversationEventMessageData : EventMessageData
    {
        public DeleteConversationEventMessageData(string conversationId, string date)
        {
            ConversationId = conversationId;
            Date = date;
        }

        public string ConversationId { get; private set; }
        public string Date { get; private set; }

        public EventMessageType GetEventType()
        {
            return EventMessageType.DeleteConversation;
        }

        public long GetDate()
        {
            return long.Parse(Date);
        }

        public bool IsChatEvent()
        {
            return false;
        }

        public string GetId()
        {
            // Example: type DeleteConversation, date "100", conversation "c1" give
            // "DeleteConversation100c1".
            return GetEventType() + Date + ConversationId;
        }

        public override string ToString()
        {
            return GetEventType()
                + " "
                + string.Format("ConversationId: {0}, Date: {1}",ConversationId, GetDate().ToDateTime().ToString("g", CultureInfo.InvariantCulture));
        }
    }
}
