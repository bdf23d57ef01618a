/*
 * Builds the "nav_clan_search_results" analytics event from a search term and a result count. The
 * count is sent as a coarse bucket label rather than the exact number. Create returns a plain
 * ClanAnalyticsEvent with the name set, not an instance of this class.
 */
using Almenix.Core.Domain.Clans.Events;

namespace Almenix.Core.Domain.Clans.Events
{
    public class NavigationSearchResultsAnalyticsEvent : ClanAnalyticsEvent
    {
        private static readonly string EventName = "nav_clan_search_results";

        public NavigationSearchResultsAnalyticsEvent()
        {
        }

        public static ClanAnalyticsEvent Create(string searchTerm, int resultsNumber)
        {
            ClanAnalyticsEvent result = new ClanAnalyticsEvent
            {
                Name = EventName
            };

            result.AddProperty("search_term", searchTerm);
            result.AddProperty("results_number", CalculateResultsNumber(resultsNumber));

            return result;
        }

        /// <summary>
        /// Checks run from the highest bound down, so each test needs only a lower bound. For
        /// example, 27 fails &gt;40 and &gt;30, then passes &gt;20 and yields "21-30". Counts above
        /// 50 still give "41-50", and zero or negative counts give "0".
        /// </summary>
        private static string CalculateResultsNumber(int count)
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

            if (count == 1)
            {
                return "1";
            }

            return "0";
        }
    }
}
