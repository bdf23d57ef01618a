/*
 * Analytics event with the same shape as the ItemRequests one, bound to this namespace's
 * Trackable.
 */
namespace SocialModule.Core.Domain.Events
{
    public interface AnalyticsEvent
    {
        void Parse(Trackable trackable);
    }
}
