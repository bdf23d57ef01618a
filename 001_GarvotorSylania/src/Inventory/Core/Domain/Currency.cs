/*
 * Inventory currencies and power-up counts, each mapped to a metrics name. Power-ups carry a pu_
 * prefix, and Crowns reports as crowns_earned.
 */
using Garvotor.Sylania.Shared.Core.Domain;

namespace Garvotor.Sylania.Inventory.Core.Domain
{
    public enum Currency
    {
        [MetricsName("gold")] Gold,
        [MetricsName("lives")] Lives,
        [MetricsName("pu_bomb")] Bombs,
        [MetricsName("pu_skip")] Skips,
        [MetricsName("pu_double_chance")] DoubleGuesses,
        [MetricsName("pu_extra_time")] ExtraTimes,
        [MetricsName("crowns_earned")] Crowns,
        [MetricsName("tickets")] Tickets
    }
}
