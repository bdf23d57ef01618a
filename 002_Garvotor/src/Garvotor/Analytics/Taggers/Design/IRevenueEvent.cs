/*
 * Receiver of revenue events; RevenueTagEvent has the same signature as the RevenueEvent delegate.
 */
using Garvotor.Analytics.Data;

namespace Garvotor.Analytics.Taggers.Design
{
    public interface IRevenueEvent
    {
        void RevenueTagEvent(RevenueProperties revenueProperties);
    }
}
