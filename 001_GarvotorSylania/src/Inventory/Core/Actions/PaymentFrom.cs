/*
 * Payment sources, each tagged with the name reported to metrics; Stock reports as free.
 */
using Garvotor.Sylania.Shared.Core.Domain;

namespace Garvotor.Sylania.Inventory.Core.Actions
{
    public enum PaymentFrom
    {
        [MetricsName("free")] Stock,
        [MetricsName("gold")] Gold,
        [MetricsName("unlimited")] UnlimitedPowerUp
    }
}
