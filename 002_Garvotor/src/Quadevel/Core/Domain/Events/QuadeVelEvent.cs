/*
 * Application event whose only builder signals a badge update and carries the unread count as a
 * string extra.
 */
using System.Collections.Generic;

namespace Quadevel.Core.Domain.Events
{
    public class QuadeVelEvent
    {
        private readonly string eventName;
        private readonly IDictionary<string, string> extras = new Dictionary<string, string>();
        private const string BadgeUpdate = "BADGE_UPDATE";

        public const string BadgeTotalCounter = "EXTRA_BADGE_TOTAL_COUNTER";

        private QuadeVelEvent(string eventName)
        {
            this.eventName = eventName;
        }

        public static QuadeVelEvent BuildForBadgeUpdate(string unreadConversations)
        {
            return new QuadeVelEvent(BadgeUpdate)
            {
                extras =
                {
                    {BadgeTotalCounter, unreadConversations}
                }
            };
        }

        public bool IsBadgeUpdate()
        {
            return BadgeUpdate.Equals(eventName);
        }

        public string GetExtra(string extra)
        {
            return extras[extra];
        }
    }
}
