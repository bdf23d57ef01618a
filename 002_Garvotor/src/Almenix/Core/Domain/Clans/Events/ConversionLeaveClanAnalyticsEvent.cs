/*
 * Builds the analytics event for leaving a clan, either by the user's own choice or by being
 * kicked out. Both factories record member count, ranking position and role, and they differ only
 * in the action value.
 */
namespace Almenix.Core.Domain.Clans.Events
{
    public class ConversionLeaveClanAnalyticsEvent : ClanAnalyticsEvent
    {
        private const string EventName = "con_leave_clan";
        private const string Leave = "leave";
        private const string KickOut = "kick_out";

        public ConversionLeaveClanAnalyticsEvent()
        {
        }

        public static ClanAnalyticsEvent FromKickOut(int membersCount, int rankingPosition, string role)
        {
            var analyticsEvent = new ClanAnalyticsEvent {Name = EventName};
            analyticsEvent.AddProperty("members", membersCount);
            analyticsEvent.AddProperty("ranking", rankingPosition);
            // KickOut and Leave are the only action values, so one event name covers both exits
            // and the action property tells them apart.
            analyticsEvent.AddProperty("action", KickOut);
            analyticsEvent.AddProperty("role", role);
            return analyticsEvent;
        }

        public static ClanAnalyticsEvent FromLeave(int membersCount, int rankingPosition, string role)
        {
            var analyticsEvent = new ClanAnalyticsEvent {Name = EventName};
            analyticsEvent.AddProperty("members", membersCount);
            analyticsEvent.AddProperty("ranking", rankingPosition);
            analyticsEvent.AddProperty("action", Leave);
            analyticsEvent.AddProperty("role", role);
            return analyticsEvent;
        }
    }
}
