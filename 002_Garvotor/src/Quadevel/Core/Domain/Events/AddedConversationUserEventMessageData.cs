using System.Globalization;

namespace Quadevel.Core.Domain.Events
{
    /// <summary>
    /// Chat event recording that a user was added to a conversation; Date holds Unix time as a
    /// string.
    /// </summary>
    public class AddedConversationUserEventMessageData : EventMessageData, TargetUserCapability
    {
        public AddedConversationUserEventMessageData(string date, string targetUser, string userId)
        {
            Date = date;
            TargetUser = targetUser;
            UserId = userId;
        }

        public string Date { get; private set; }
        public string TargetUser { get; private set; }
        public string UserId { get; private set; }
        public EventMessageType GetEventType()
        {
            return EventMessageType.AddedConversationUser;
        }

        public long GetDate()
        {
            // Throws if Date is not a valid integer string; ToString and any GetDate caller fail
            // the same way.
            return long.Parse(Date);
        }

        public bool IsChatEvent()
        {
            return true;
        }

        /// <summary>
        /// The id is built from the type name and all fields, so two events with equal fields share
        /// an id.
        /// </summary>
        public string GetId()
        {
            return GetEventType() + Date + TargetUser + UserId;
        }

        public override string ToString()
        {
            return GetEventType()
                + " "
                + string.Format("Date: {0}, TargetUser: {1}, UserId: {2}",GetDate().ToDateTime().ToString("g", CultureInfo.InvariantCulture), TargetUser, UserId);
        }
    }
}
