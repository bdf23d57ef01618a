/*
 * Talks to the shop server over HTTP and maps its JSON responses into shop domain objects. All
 * request URLs are built from resolver.UserBaseUrl(), and every stream ends in
 * RethrowInvalidSession. Product listing picks the v2 or v3 endpoint by the daily-deals feature
 * flag and builds daily deals with the injected clock. Purchase confirmation maps the server's
 * result string to a Result value and turns a 500 response into an UnExpectedError result instead
 * of an error.
 */
using Garvotor.Sylania.Authentication.Core.Infrastructure;
using Garvotor.Sylania.Shared.Core;
using Garvotor.Sylania.Shop.Domain;
using Garvotor.Sylania.Shop.Infrastructure.Request;
using Garvotor.Sylania.Shop.Infrastructure.Response;
using Garvotor.Sylania.Shop.Services;
using Garvotor.Sylania.Shop.Core;
using Garvotor.Sylania.Shop.Core.Domain;
using Garvotor.HTTP;
using UniRx;

namespace Garvotor.Sylania.Shop.Infrastructure
{
    public class HttpApiShopGateway : ShopGateway
    {
        /// <summary>
        /// The one HTTP status that ConfirmPurchase converts into a result value; other errors
        /// still propagate.
        /// </summary>
        private const int ServerErrorCode = 500;
        private readonly UrlResolver resolver;
        private readonly HttpGateway httpGateway;
        private readonly Clock clock;
        private readonly ShopFeatureChecker shopFeatureChecker;

        public HttpApiShopGateway(UrlResolver resolver, HttpGateway httpGateway, Clock clock, ShopFeatureChecker shopFeatureChecker)
        {
            this.resolver = resolver;
            this.httpGateway = httpGateway;
            this.clock = clock;
            this.shopFeatureChecker = shopFeatureChecker;
        }

        public IObservable<Products> RetrieveProducts()
        {
            var requestUrl = GetProductsUrl();

            // Deserializes the body, then wraps the product details and the daily deals, which are
            // built with the clock, into one Products value.
            return httpGateway
                .Get(requestUrl)
                .Select(response => ProductsResponse.Deserialize(response.Body))
                .Select(productsResponse => new Products(productsResponse.ProductDetails(), productsResponse.GetDailyDeals(clock)))
                .RethrowInvalidSession();
        }

        public IObservable<PurchasedProduct> ConfirmPurchase(string productId, string receipt)
        {
            var bonusProductUrl = resolver.UserBaseUrl() + "/purchases";
            var confirmPurchaseRequest = new PurchaseProductRequest(productId, receipt);

            // A 500 becomes PurchasedProduct(UnExpectedError), so callers receive a normal result;
            // other HTTP errors reach the subscriber as errors.
            return httpGateway.Post(bonusProductUrl, confirmPurchaseRequest)
                .Select(response => PurchaseProductResponse.Deserialize(response.Body))
                .Select(response => new PurchasedProduct(MapToResult(response)))
                .CatchHttpError(ServerErrorCode,_ => Observable.Return(new PurchasedProduct(Result.UnExpectedError)))
                .RethrowInvalidSession();
        }

        /// <summary>
        /// POSTs the receipt to the v2 subscriptions endpoint and emits the server's membership
        /// flag from the reply.
        /// </summary>
        public IObservable<bool> UpdateMembershipStatus(string subscriptionId, string receipt)
        {
            var bonusProductUrl = resolver.UserBaseUrl() + "/v2/subscriptions";
            var confirmPurchaseRequest = new SubscriptionVerificationRequest(subscriptionId, receipt);

            return httpGateway.Post(bonusProductUrl, confirmPurchaseRequest)
                .Select(response => SubscriptionVerificationResponse.Deserialize(response.Body))
                .Select(response => response.IsMember)
                .RethrowInvalidSession();
        }

        /// <summary>
        /// Uses the same endpoint and response type as UpdateMembershipStatus, but as a GET with no
        /// receipt, so it only reads the status.
        /// </summary>
        public IObservable<bool> GetMembershipStatus()
        {
            var bonusProductUrl = resolver.UserBaseUrl() + "/v2/subscriptions";

            return httpGateway.Get(bonusProductUrl)
                .Select(response => SubscriptionVerificationResponse.Deserialize(response.Body))
                .Select(response => response.IsMember)
                .RethrowInvalidSession();
        }

        /// <summary>
        /// Any result string not listed, including null, maps to UnExpectedError.
        /// </summary>
        private Result MapToResult(PurchaseProductResponse purchaseProductRequest)
        {
            switch (purchaseProductRequest.result)
            {
                case "confirmed":
                    return Result.Confirmed;
                case "already_applied":
                    return Result.AlreadyApplied;
                case "invalid_receipt":
                    return Result.InvalidReceipt;
                case "receipt_used_by_other":
                    return Result.ReceiptUsedByOther;
                default:
                    return Result.UnExpectedError;
            }
        }
        
        /// <summary>
        /// With daily deals enabled the URL ends in /v3/products, otherwise in /v2/products.
        /// </summary>
        private string GetProductsUrl()
        {
            var requestUrl = resolver.UserBaseUrl()+ "/v2/products";
            
            if (shopFeatureChecker.AreDailyDealsEnabled())
            {
                requestUrl = resolver.UserBaseUrl() + "/v3/products";
            }
            
            return requestUrl;
        }
    }
}
