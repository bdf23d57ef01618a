/*
 * Builds the "nav_edit_clan" analytics event with the user's role and the clan size. The size is
 * reported as a bucket label instead of the exact member count.
 */
using Almenix.Core.Domain.Clans.Events;

namespace Almenix.Core.Domain.Clans.Events
{
    public class ViewEditClanAnalyticsEvent : ClanAnalyticsEvent
    {
        private static readonly string EventName = "nav_edit_clan";

        public ViewEditClanAnalyticsEvent()
        {
        }

        public static ClanAnalyticsEvent Create(string role, int participantsCount)
        {
            ClanAnalyticsEvent result = new ClanAnalyticsEvent
            {
                Name = EventName,
            };

            result.AddProperty("role",role);
            result.AddProperty("members",CalculateMembersRange(participantsCount));
            return result;               
        }
        
        /// <summary>
        /// Thresholds are checked from highest down, so 7 passes only &gt;5 and gives "6-10". There
        /// is no "0" label here, so 0 or a negative count falls through to "1". Anything over 40,
        /// including counts above 50, gives "41-50".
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

            return count > 1 ? "2-5" : "1";
        }
    }
}
