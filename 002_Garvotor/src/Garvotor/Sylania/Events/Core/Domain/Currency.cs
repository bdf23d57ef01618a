/*
 * Three currencies, each tagged with a MetricsName string, such as "ticket" for Tickets.
 */
using Garvotor.Sylania.Shared.Core.Domain;

namespace Garvotor.Sylania.Events.Core.Domain
{
    public enum Currency
    {
        [MetricsName("crowns")] Crowns,
        [MetricsName("gold")] Gold,
        [MetricsName("ticket")] Tickets,
    }
}
