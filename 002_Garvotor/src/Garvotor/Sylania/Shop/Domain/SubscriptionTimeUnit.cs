/*
 * Time units a subscription duration can be expressed in.
 */
namespace Garvotor.Sylania.Shop.Domain
{
    public enum SubscriptionTimeUnit
    {
        Months,
        Days,
        Years,
    }
}
