/*
 * Builds the "nav_my_clan" analytics event describing the viewer's own clan: role, ranking,
 * referral, location, type and a bucketed member count. The same participant count feeds both the
 * ranking string and the members bucket.
 */
using Almenix.Core.Domain.Clans.Events;

namespace Almenix.Core.Domain.Clans.Events
{
    public class ViewMyClanAnalyticsEvent : ClanAnalyticsEvent
    {
        private static readonly string EventName = "nav_my_clan";

        public ViewMyClanAnalyticsEvent()
        {
        }

        public static ClanAnalyticsEvent Create(string role, int rankingPosition, int participantsCount, string referral, string location, string type)
        {
            ClanAnalyticsEvent result = new ClanAnalyticsEvent
            {
                Name = EventName
            };

            result.AddProperty("role", role);
            // Concatenates position and clan size, so rank 3 in a 12-member clan is sent as
            // "3/12".
            result.AddProperty("ranking_position", rankingPosition + "/" + participantsCount);
            result.AddProperty("location", location);
            result.AddProperty("type", type);
            result.AddProperty("referral", referral);
            result.AddProperty("members", CalculateMembersRange(participantsCount));
            return result;
        }

        /// <summary>
        /// Thresholds are checked from highest down, so 12 gives "11-20". A count of 1, 0 or
        /// anything negative gives "1", and anything over 40 gives "41-50".
        /// </summary>
        private static string CalculateMembersRange(int count)
        {
            if (count > 40)
            {
                return "41-50";
            }

            if (count > 30)
            {
                return "31-40";
            }

            if (count > 20)
            {
                return "21-30";
            }

            if (count > 10)
            {
                return "11-20";
            }

            if (count > 5)
            {
                return "6-10";
            }

            if (count > 1)
            {
                return "2-5";
            }

            return "1";
        }
    }
}
