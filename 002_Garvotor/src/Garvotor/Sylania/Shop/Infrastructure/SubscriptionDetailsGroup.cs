/*
 * Wraps a list of subscription details and answers lookups over it, returning a Maybe or a
 * fallback rather than failing on an empty list or an unknown id.
 */
using System.Collections.Generic;
using System.Linq;
using Functional.Maybe;
using Garvotor.Sylania.Shop.Infrastructure.UnityWrappers;

namespace Garvotor.Sylania.Shop.Infrastructure {
    class SubscriptionDetailsGroup : SubscriptionGroup {
        private readonly List<UnitySubscriptionDetails> products;

        public SubscriptionDetailsGroup(List<UnitySubscriptionDetails> subscriptions) {
            this.products = subscriptions;
        }

        /// <summary>
        /// Returns the first entry whose IsSubscribed holds, or Nothing if none does.
        /// </summary>
        public Functional.Maybe.Maybe<UnityProduct> GetProductThatNeedsValidation() {
            return this.products
                .FirstMaybe(IsSubscribed)
                .Select(it => it.Product());
        }

        /// <summary>
        /// Takes the first entry whatever its state, so the list order decides which product is
        /// returned.
        /// </summary>
        public Functional.Maybe.Maybe<UnityProduct> GetProductForCancellation() {
            return this.products
                .FirstMaybe()
                .Select(it => it.Product());
        }

        private static bool IsSubscribed(UnitySubscriptionDetails product) {
            return product.IsSubscribed();
        }

        private static bool IsExpired(UnitySubscriptionDetails product) {
            return product.IsExpired();
        }

        /// <summary>
        /// Only the first entry with a matching id counts, and an unknown id yields false, the same
        /// answer as a known product that has not expired.
        /// </summary>
        public bool IsExpired(string productId) {
            return this.products
                .FirstMaybe(details => details.Product().GetId() == productId)
                .Select(IsExpired)
                .OrElse(false);
        }
    }
}
