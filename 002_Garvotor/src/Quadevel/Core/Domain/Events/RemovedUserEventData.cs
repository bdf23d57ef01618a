/*
 * Payload shared by the user-removed and user-left events. The event type is passed in rather than
 * fixed, so one class reports either kind. Date is a numeric string parsed on each read, and the
 * event counts as a chat event.
 */
using System.Globalization;

namespace Quadevel.Core.Domain.Events
{
    public class RemovedUserEventData : EventData
    {
        public RemovedUserEventData(string date, string targetUser, string userId, EventType eventType)
        {
            // GetEventType returns whatever type the caller gave, so the builders in Event decide
            // which kind this is.
            this.eventType = eventType;
            Date = date;
            TargetUser = targetUser;
            UserId = userId;
        }

        public string Date { get; private set; }

        public string TargetUser { get; private set; }

        public string UserId { get; private set; }

        private readonly EventType eventType;

        public EventType GetEventType()
        {
            return eventType;
        }

        public long GetDate()
        {
            // long.Parse throws on a null or non-numeric Date, and ToString calls this too.
            return long.Parse(Date);
        }

        public bool IsChatEvent()
        {
            return true;
        }

        public string GetId()
        {
            // The id joins type, target, user and date without a separator, so different pairs can
            // produce the same id.
            return GetEventType() + TargetUser + UserId + Date;
        }

        public override string ToString()
        {
            return GetEventType() + " " + string.Format("Date: {0}, TargetUser: {1}, UserId: {2}", GetDate().ToDateTime().ToString("g", CultureInfo.InvariantCulture), TargetUser, UserId);
        }
    }
}
