/*
 * Calls the inventory HTTP API under the user base URL. GetInventory fetches the inventory, using
 * the /v2 path when a feature flag is on, and maps the body through InventoryResponse into a
 * domain Inventory. PayToRefillLives posts a gold consumable whose amount is the configured cost.
 * Both streams pass through RethrowInvalidSession.
 */
using Garvotor.Sylania.AppSettings.Core.Domain;
using Garvotor.Sylania.Authentication.Core.Infrastructure;
using Garvotor.Sylania.Inventory.Core.Actions.Messages;
using Garvotor.Sylania.Inventory.Core.Domain;
using Garvotor.Sylania.Inventory.Infrastructure.Response;
using Garvotor.Sylania.PowerUps.Core.Domain;
using Garvotor.Sylania.PowerUps.Infraestructure.Request;
using Garvotor.Sylania.Shared.Core;
using Garvotor.Sylania.Shared.Core.Service;
using Garvotor.HTTP;
using UniRx;

namespace Garvotor.Sylania.Inventory.Infrastructure
{
    public class HttpInventoryApiGateway : InventoryGateway
    {
        private readonly UrlResolver resolver;
        private readonly HttpGateway httpGateway;
        private readonly FeatureChecker featureChecker;

        public HttpInventoryApiGateway(UrlResolver resolver, HttpGateway httpGateway, FeatureChecker featureChecker)
        {
            this.resolver = resolver;
            this.httpGateway = httpGateway;
            this.featureChecker = featureChecker;
        }

        public IObservable<Core.Actions.Messages.Inventory> GetInventory()
        {
            string url = resolver.UserBaseUrl() + GetInventoryResource();

            var tuple = httpGateway.Get(url);

            var observable = tuple.Select(response =>
            {
                // Parsing or mapping errors thrown inside this selector arrive as an error on the
                // returned stream, not as a value.
                var inventory = InventoryResponse.Deserialize(response.Body);
                return inventory.ToInventory();
            });

            return observable.RethrowInvalidSession();
        }

        public IObservable<Unit> PayToRefillLives(PayToRefillLivesConfig payToRefillLives)
        {
            string url = resolver.UserBaseUrl() + "/inventory/refill-lives";

            // The body names gold as the item and the refill cost as the amount; no count of lives
            // is sent.
            var consumable = new ConsumableRequest
            {
                Item = new ConsumableMapper().MapToKey(Currency.Gold),
                Amount = payToRefillLives.Cost
            };
            // AsUnitObservable drops the response body, so callers only learn whether the call
            // succeeded or failed.
            return httpGateway.Post(url, consumable).AsUnitObservable().RethrowInvalidSession();
        }

        private string GetInventoryResource()
        {
            // Example: with the flag on, the resource is /v2/inventory; with it off, it is
            // /inventory.
            string inventoryResource = "/inventory";
            if (featureChecker.IsEarlyPowerUpUnLockingV2Enabled())
                inventoryResource = "/v2" + inventoryResource;
            return inventoryResource;
        }
    }
}
