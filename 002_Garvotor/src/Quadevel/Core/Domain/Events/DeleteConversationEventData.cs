/*
 * Event payload recording that a conversation was deleted, with its id and a numeric date string.
 * It is not counted as a chat event.
 */
using System.Globalization;

namespace Quadevel.Core.Domain.Events
{
    public class DeleteConversationEventData : EventData
    {
        public DeleteConversationEventData(string conversationId, string date)
        {
            ConversationId = conversationId;
            Date = date;
        }

        public string ConversationId { get; private set; }

        public string Date { get; private set; }

        public EventType GetEventType()
        {
            return EventType.DeleteConversation;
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
            // The date is not part of the id, so two deletions of the same conversation produce
            // equal ids.
            return GetEventType() + ConversationId;
        }

        public override string ToString()
        {
            // "g" with the invariant culture gives the same short date and time text whatever the
            // current culture is.
            return GetEventType() + " " + string.Format("ConversationId: {0}, Date: {1}", ConversationId, GetDate().ToDateTime().ToString("g", CultureInfo.InvariantCulture));
        }
    }
}
