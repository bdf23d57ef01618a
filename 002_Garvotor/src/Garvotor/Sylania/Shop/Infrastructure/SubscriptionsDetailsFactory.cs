/*
 * Builds UnitySubscriptionDetails for a product, with Create virtual so a subclass can return
 * other details.
 */
using Garvotor.Sylania.Shop.Infrastructure.UnityWrappers;

namespace Garvotor.Sylania.Shop.Infrastructure {
    public class SubscriptionsDetailsFactory {
        public SubscriptionsDetailsFactory() {
        }

        public virtual UnitySubscriptionDetails Create(UnityProduct product) {
            return new UnitySubscriptionDetails(product);
        }
    }
}
