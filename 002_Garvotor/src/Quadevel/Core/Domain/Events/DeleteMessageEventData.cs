/*
 * Event payload for a deleted message, holding its own id, the message id and a numeric date
 * string. IsChatEvent is false.
 */
using System.Globalization;

namespace Quadevel.Core.Domain.Events
{
    public class DeleteMessageEventData : EventData
    {
        public DeleteMessageEventData(string id, string date, string messageId)
        {
            Id = id;
            Date = date;
            MessageId = messageId;
        }

        public string Id { get; private set; }

        public string Date { get; private set; }

        public string MessageId { get; private set; }

        public EventType GetEventType()
        {
            return EventType.DeleteMessage;
        }

        public long GetDate()
        {
            // long.Parse throws on a null or non-numeric Date, and ToString calls this too.
            return long.Parse(Date);
        }

        public bool IsChatEvent()
        {
            return false;
        }

        public string GetId()
        {
            // Example: DeleteMessage with Id "7" and MessageId "m9" gives "DeleteMessage7m9"; the
            // date is not included.
            return GetEventType() + Id + MessageId;
        }

        public override string ToString()
        {
            return GetEventType() + " " + string.Format("Id: {0}, Date: {1}, MessageId: {2}", Id, GetDate().ToDateTime().ToString("g", CultureInfo.InvariantCulture), MessageId);
        }
    }
}
