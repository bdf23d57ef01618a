/*
 * Reasons an inventory amount is subtracted, each carrying the metrics name used when reporting
 * it. RetryEvent reports as event_challenge_retry, so its metrics name differs from its member
 * name.
 */
using Garvotor.Sylania.Shared.Core.Domain;

namespace Garvotor.Sylania.Inventory.Core.Actions
{
    public enum SubstractReason
    {
        [MetricsName("power_ups")]
        PowerUps,

        [MetricsName("lose")] Lose,

        [MetricsName("resigned_game")]
        ResignedGame,

        [MetricsName("resigned_turn")]
        ResignedTurn,

        [MetricsName("another_chance")]
        AnotherChance,

        [MetricsName("pay_to_refill")]
        PayToRefill,

        [MetricsName("trade_product")]
        TradeProduct,

        [MetricsName("event_challenge_retry")]
        RetryEvent
    }
}
