/*
 * Two contracts: one sets an event-enabled flag as a user property, and the other answers whether
 * pay-to-retry and tickets are enabled.
 */
using Garvotor.Sylania.Events.Core.Domain;

namespace Garvotor.Sylania.Events.Shared
{
    public interface EventUserPropertyLogger
    {
         void SetEventEnabledProperty(bool isEventEnable);
    }

    public interface EventsFeatureCheckerGateway
    {
        bool IsPayToRetryEnabled();
        bool IsTicketEnabled();
    }
}
