using System.Globalization;

namespace Quadevel.Core.Domain.Events
{
    /// <summary>
    /// Event for a deleted message; Date is parsed as a long on every GetDate call.
    /// </summary>
    public class DeleteMessageEventMessageData : EventMessageData
    {

        public DeleteMessageEventMessageData(string id, string date, string messageId)
        {
            Id = id;
            Date = date;
            MessageId = messageId;
        }

        public string Id { get; private set; }
        public string Date { get; private set; }
        public string MessageId { get; private set; }

        public EventMessageType GetEventType()
        {
            return EventMessageType.DeleteMessage;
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
            // Id and MessageId are both part of the key, so the same message deleted by two events
            // with different ids yields two distinct ids.
            return GetEventType() + Date + Id + MessageId;
        }

        public override string ToString()
        {
            return GetEventType()
                + " "
                + string.Format("Id: {0}, Date: {1}, MessageId: {2}",Id, GetDate().ToDateTime().ToString("g", CultureInfo.InvariantCulture), MessageId);
        }
    }
}
