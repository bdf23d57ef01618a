/*
 * Event that writes its data into a Trackable through Parse.
 */
namespace Almenix.Core.Domain.Clans.Events
{
    public interface AnalyticsEvent
    {
        void Parse(Trackable trackable);
    }
}
