/*
 * Implements ShopGateway over HTTP. Each public method builds a URL from the resolver's user base
 * URL, sends a GET or POST through the HttpGateway, deserializes the response body and maps it to
 * a domain value. Every returned stream ends with RethrowInvalidSession. ConfirmPurchase also
 * turns the server's result string into a Result through MapToResult and handles status 500 with
 * CatchHttpError. The two collaborators set in the constructor are the only state.
 */
using System;
using System.Collections.Generic;
using Garvotor.Sylania.Authentication.Core.Infrastructure;
using Garvotor.Sylania.Shared.Core;
using Garvotor.Sylania.Shop.Infrastructure.Response;
using Garvotor.Sylania.Shop.Services;
using Garvotor.HTTP;
using UniRx;
using ProductDetails = Garvotor.Sylania.Shop.Domain.ProductDetails;
using Request = Garvotor.Sylania.Shop.Infrastructure.Request;
using Result = Garvotor.Sylania.Shop.Domain.Result;

namespace Garvotor.Sylania.Shop.Infrastructure
{
    public class HttpApiShopGateway : ShopGateway
    {
        private readonly UrlResolver resolver;
        private readonly HttpGateway httpGateway;
        /// <summary>
        /// Status code handed to CatchHttpError in ConfirmPurchase; no other method uses it.
        /// </summary>
        private const int ServerErrorCode = 500;

        public HttpApiShopGateway(UrlResolver resolver, HttpGateway httpGateway)
        {
            this.resolver = resolver;
            this.httpGateway = httpGateway;
        }

        /// <summary>
        /// The body is deserialized as ProductsResponse, and ToProductDetails turns it into the
        /// list the caller receives.
        /// </summary>
        public IObservable<List<ProductDetails>> RetrieveProducts()
        {
            String url = resolver.UserBaseUrl() + "/v2/products";
            return httpGateway.Get(url)
                              .Select(response => ProductsResponse.Deserialize(response.Body))
                              .Select(productsResponse => productsResponse.ToProductDetails())
                              .RethrowInvalidSession();
        }

        public IObservable<Domain.PurchasedProduct> ConfirmPurchase(string productId, string receipt)
        {
            String url = resolver.UserBaseUrl() + "/purchases";
            // The request constructor parses the receipt string right away, so a malformed receipt
            // throws from this call itself rather than through the returned observable.
            Request.PurchaseProductRequest purchaseProductRequest = new Request.PurchaseProductRequest(productId, receipt);
            // The 500 handler sits after both Select steps, so for that status the stream emits a
            // PurchasedProduct with UnExpectedError in place of a mapped one.
            return httpGateway.Post(url, purchaseProductRequest)
                              .Select(response => PurchaseProductResponse.Deserialize(response.Body))
                              .Select(response => new Domain.PurchasedProduct(MapToResult(response)))
                              .CatchHttpError(ServerErrorCode, _ => Observable.Return(new Domain.PurchasedProduct(Result.UnExpectedError)))
                              .RethrowInvalidSession();
        }

        /// <summary>
        /// POSTs the receipt to the same path GetMembershipStatus reads; only the response's
        /// IsMember flag is returned.
        /// </summary>
        public IObservable<bool> UpdateMembershipStatus(string subscriptionId, string receipt)
        {
            String url = resolver.UserBaseUrl() + "/v2/subscriptions";
            Request.SubscriptionVerificationRequest subscriptionVerificationRequest = new Request.SubscriptionVerificationRequest(subscriptionId, receipt);
            return httpGateway.Post(url, subscriptionVerificationRequest)
                              .Select(response => SubscriptionVerificationResponse.Deserialize(response.Body))
                              .Select(response => response.IsMember)
                              .RethrowInvalidSession();
        }

        public IObservable<bool> GetMembershipStatus()
        {
            String url = resolver.UserBaseUrl() + "/v2/subscriptions";
            return httpGateway.Get(url)
                              .Select(response => SubscriptionVerificationResponse.Deserialize(response.Body))
                              .Select(response => response.IsMember)
                              .RethrowInvalidSession();
        }

        private Result MapToResult(PurchaseProductResponse purchaseProductRequest)
        {
            // A result such as "pending", or null, matches no case and falls to default, giving
            // UnExpectedError.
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
    }
}
