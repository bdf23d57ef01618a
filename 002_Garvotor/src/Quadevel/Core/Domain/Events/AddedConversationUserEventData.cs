/*
 * Event payload for a user added to a conversation. The date arrives as a numeric string and is
 * parsed on every read, and the event counts as a chat event.
 */
using System.Globalization;

namespace Quadevel.Core.Domain.Events
{
    public class AddedConversationUserEventData : EventData
    {
        public AddedConversationUserEventData(string date, string targetUser, string userId)
        {
            Date = date;
            TargetUser = targetUser;
            UserId = userId;
        }

        public string Date { get; private set; }

        public string TargetUser { get; private set; }

        public string UserId { get; private set; }

        public EventType GetEventType()
        {
            return EventType.AddedConversationUser;
        }

        public long GetDate()
        {
            // long.Parse throws on a null, empty or non-numeric Date, and ToString fails the same
            // way because it calls this.
            return long.Parse(Date);
        }

        public bool IsChatEvent()
        {
            return true;
        }

        public string GetId()
        {
            // The enum converts to its member name. Type AddedConversationUser, target "b", user
            // "a" and date "1500" give "AddedConversationUserba1500".
            return GetEventType() + TargetUser + UserId + Date;
        }

        public override string ToString()
        {
            return GetEventType() + " " + string.Format("Date: {0}, TargetUser: {1}, UserId: {2}", GetDate().ToDateTime().ToString("g", CultureInfo.InvariantCulture), TargetUser, UserId);
        }
    }
}
