/*
 * Builds the analytics event for editing a clan, recording the editor's role and which fields
 * changed as one string.
 */
using System.Collections.Generic;
using System.Linq;

namespace Almenix.Core.Domain.Clans.Events
{
    public class ConversionUpdateClanAnalyticsEvent : ClanAnalyticsEvent
    {
        private static readonly string EventName = "con_update_clan";

        public ConversionUpdateClanAnalyticsEvent()
        {
        }

        public static ClanAnalyticsEvent Create(string role, IList<string> field_changed)
        {
            var analyticsEvent = new ClanAnalyticsEvent {Name = EventName};
            analyticsEvent.AddProperty("role", role);
            analyticsEvent.AddProperty("field_changed", Format(field_changed));
            return analyticsEvent;
        }

        private static string Format(IList<string> fieldChanged)
        {
            // An empty list gives "none"; otherwise the names are joined with slashes, so ["name",
            // "description"] becomes "name/description".
            return fieldChanged.Count < 1 ? "none" : string.Join("/", fieldChanged.ToArray());
        }
    }
}
