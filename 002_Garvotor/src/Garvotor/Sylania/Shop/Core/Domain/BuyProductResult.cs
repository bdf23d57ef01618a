/*
 * Immutable outcome of a buy action: the status plus the analytics properties gathered for it,
 * which may be empty when no product details were available.
 */
using Garvotor.Analytics.Data;

namespace Garvotor.Sylania.Shop.Core.Domain
{
    public class BuyProductResult
    {
        private readonly BuyProductStatus status;
        private readonly Properties analytics;

        public BuyProductResult(BuyProductStatus status, Properties analytics)
        {
            this.status = status;
            this.analytics = analytics;
        }

        public BuyProductStatus GetStatus()
        {
            return status;
        }

        public Properties GetAnalytics()
        {
            return analytics;
        }
    }
}
