/*
 * A set of subscription products: it finds, as a Maybe, the product needing validation or
 * cancellation, and checks expiry by product id.
 */
using Garvotor.Sylania.Shop.Infrastructure.UnityWrappers;
using Functional.Maybe;

namespace Garvotor.Sylania.Shop.Infrastructure
{
    public interface SubscriptionGroup
    {
        Maybe <UnityProduct> GetProductThatNeedsValidation();

        Maybe<UnityProduct> GetProductForCancellation();

        bool IsExpired(string productId);
    }
}
