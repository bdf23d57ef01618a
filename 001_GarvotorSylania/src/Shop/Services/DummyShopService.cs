/*
 * Implements ShopService with minimal behaviour. Callbacks are ignored, initialization and refresh
 * complete at once, and the product list reported after initialization is always empty. Starting a
 * purchase only fetches the gateway's products into a field that GetConfiguredProducts returns.
 */
using System.Collections.Generic;
using Garvotor.Sylania.Shop.Domain;
using Functional.Maybe;
using UniRx;

namespace Garvotor.Sylania.Shop.Services
{
    public class DummyShopService : ShopService
    {
        private readonly ShopGateway shopGateway;
        private List<ProductDetails> products;

        public DummyShopService(ShopGateway shopGateway)
        {
            this.shopGateway = shopGateway;
        }

        public void SetPurchaseProcessedCallback(System.Action<ProductDetails> callback)
        {
        }

        public void SetPurchaseErrorCallback(System.Action<Maybe<ProductDetails>, string> callback)
        {
        }

        public void InitiatePurchase(string productId)
        {
            // Fills the products field rather than buying anything. No callback runs, so a
            // presenter's loader is never ended by this service.
            shopGateway.RetrieveProducts().Subscribe(results => products = results);
        }

        public IObservable<Unit> Initialize()
        {
            return Observable.ReturnUnit();
        }

        public List<ProductDetails> GetConfiguredProducts()
        {
            // Returns an empty list until a purchase has been started and the gateway has
            // delivered products.
            return products ?? new List<ProductDetails>();
        }

        public IObservable<List<ProductDetails>> GetConfiguredProductsAfterInitialization()
        {
            // Always empty, so a presenter backed by this service displays no products.
            return Observable.Return(new List<ProductDetails>());
        }

        public IObservable<Unit> RefreshConfiguredProducts()
        {
            return Observable.ReturnUnit();
        }
    }
}
