/*
 * Exposes subscription products through optional lookups. Each getter returns Maybe, so callers
 * must handle the case where no product qualifies.
 */
using Garvotor.Sylania.Shop.Infrastructure.UnityWrappers;
using Functional.Maybe;

namespace Garvotor.Sylania.Shop.Infrastructure
{
    public interface SubscriptionGroup
    {
        Maybe<UnityProduct> GetProductThatNeedsValidation();
        Maybe<UnityProduct> GetProductForCancellation();
        bool IsExpired(string productId);
    }
}
