/*
 * Builds the analytics event for copying a clan code, tagged with the user's role and the
 * referral.
 */
namespace Almenix.Core.Domain.Clans.Events
{
    public class ConversionCopyCalnCodeAnalyticsEvent : ClanAnalyticsEvent
    {
        private static readonly string EventName = "con_clan_code_copied";

        public ConversionCopyCalnCodeAnalyticsEvent()
        {
        }

        public static ClanAnalyticsEvent Create(string role, string referral)
        {
            // Create returns a plain ClanAnalyticsEvent rather than an instance of this class.
            var analyticsEvent = new ClanAnalyticsEvent
            {
                Name = EventName
            };
            analyticsEvent.AddProperty("role", role);
            analyticsEvent.AddProperty("referral", referral);
            return analyticsEvent;
        }
    }
}
