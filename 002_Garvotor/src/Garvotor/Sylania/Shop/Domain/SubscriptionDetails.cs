/*
 * A subscription product: the shared product data plus its length, given as an amount of a time
 * unit, and whether a free trial is still offered.
 */
using Functional.Maybe;
using System.Collections.Generic;

namespace Garvotor.Sylania.Shop.Domain
{
    public class SubscriptionDuration
    {
        public SubscriptionTimeUnit Unit;
        public int Amount;

        public SubscriptionDuration(int amount, SubscriptionTimeUnit unit)
        {
            Amount = amount;
            Unit = unit;
        }
    }

    public class SubscriptionDetails : ProductDetails
    {
        public SubscriptionDuration Duration { get; private set; }
        public bool FreeTrialAvailable { get; private set; }

        public SubscriptionDetails(string id, string storeIdentifier, double referencePrice, ProductSkin theSkin,
            List<ProductItem> items, Maybe<Offer> theOffer, SubscriptionDuration duration, bool freeTrialAvailable, bool purchasable)
            : base(id, storeIdentifier, referencePrice, theSkin, items, theOffer, purchasable)
        {
            Duration = duration;
            FreeTrialAvailable = freeTrialAvailable;
        }

        public virtual void RecheckIfHasFreeTrialAvailable(bool wasSubscribed)
        {
            // Can only turn the flag off. For example, true with wasSubscribed true gives false,
            // and false stays false whatever is passed.
            FreeTrialAvailable = FreeTrialAvailable && !wasSubscribed;
        }
    }
}
