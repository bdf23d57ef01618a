using System.Globalization;

namespace Quadevel.Core.Domain.Events
{
    /// <summary>
    /// Shared by two event types, removal and leaving; the type is chosen by the caller and stored.
    /// </summary>
    public class RemovedUserEventMessageData : EventMessageData, TargetUserCapability
    {
        private readonly EventMessageType eventMessageType;
        public RemovedUserEventMessageData(string date, string targetUser, string userId, EventMessageType eventMessageType)
        {
            this.eventMessageType = eventMessageType;
            Date = date;
            TargetUser = targetUser;
            UserId = userId;
        }

        public string Date { get; private set; }
        public string TargetUser { get; private set; }
        public string UserId { get; private set; }

        public EventMessageType GetEventType()
        {
            return eventMessageType;
        }

        public long GetDate()
        {
            return long.Parse(Date);
        }

        public bool IsChatEvent()
        {
            return true;
        }

        public string GetId()
        {
            // The stored type is part of the id, so a removal and a leave with equal fields still
            // get different ids.
            return GetEventType() + Date + TargetUser + UserId;
        }

        public override string ToString()
        {
            return GetEventType()
                + " "
                + string.Format("Date: {0}, TargetUser: {1}, UserId: {2}", GetDate().ToDateTime().ToString("g", CultureInfo.InvariantCulture), TargetUser, UserId);
        }
    }
}
