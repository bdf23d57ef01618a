/*
 * Sends a trade to the server as a POST to the user base URL plus "/trades", with a JSON body
 * holding the product id. The response is reduced to a Unit, so callers learn only that the
 * request finished.
 */
using UniRx;
using UnityEngine.Networking;
using Garvotor.Sylania.Shared.Core;
using Garvotor.Sylania.Authentication.Core.Infrastructure;
using Garvotor.HTTP;
using Newtonsoft.Json;

namespace Garvotor.Sylania.Shop.Deals
{
    public class HttpApiTradeDealGateway : TradeDealGateway
    {
        private readonly UrlResolver resolver;
        private readonly HttpGateway httpGateway;

        public HttpApiTradeDealGateway(UrlResolver resolver, HttpGateway httpGateway)
        {
            this.resolver = resolver;
            this.httpGateway = httpGateway;
        }

        public IObservable<Unit> Trade(string productId)
        {
            var url = resolver.UserBaseUrl() + "/trades";
            var request = new TradeRequest(productId);
            return httpGateway.Post(url, request).AsUnitObservable().RethrowInvalidSession();
        }

        private class TradeRequest
        {
           /// <summary>
           /// Json.NET serializes this private field because of the attribute, giving the body
           /// {"product_id": ...}.
           /// </summary>
           [JsonProperty("product_id")]
           private readonly string productId;

            public TradeRequest(string productId)
            {
                this.productId = productId;
            }
        }
    }
}
