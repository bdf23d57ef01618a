/*
 * Enumerates the time units a subscription length can be expressed in.
 */
namespace Garvotor.Sylania.Shop.Domain
{
    public enum SubscriptionTimeUnit
    {
        Months,
        Days,
        Years
    }
}
