/*
 * Sends a trade request to the server and turns its answer into an inventory message.
 * TradeCurrency posts the consumable name to the user's base URL plus /trade-consumables. Each
 * response body is deserialized into a TradeConsumableResponse and its inventory extracted, and
 * the result passes through RethrowInvalidSession.
 */
using Garvotor.Sylania.Authentication.Core.Infrastructure;
using Garvotor.Sylania.Inventory.Core.Domain;
using Garvotor.Sylania.Minishop.Core;
using Garvotor.Sylania.Shared.Core;
using UniRx;

namespace Garvotor.Sylania.Minishop.Infrastructure
{
    public class HttpMinishopApiGateway : MinishopGateway
    {
        private readonly UrlResolver resolver;
        private readonly HttpGateway httpGateway;

        public HttpMinishopApiGateway(UrlResolver resolver, HttpGateway httpGateway)
        {
            this.resolver = resolver;
            this.httpGateway = httpGateway;
        }

        public IObservable<Inventory.Core.Actions.Messages.Inventory> TradeCurrency(Currency currency)
        {
            string url = resolver.UserBaseUrl() + "/trade-consumables";
            TradeConsumableRequest request = new TradeConsumableRequest(currency);

            return httpGateway.Post(url, request)
                .Select(response => TradeConsumableResponse.Deserialize(response.Body).ToInventory())
                .RethrowInvalidSession();
        }
    }
}
