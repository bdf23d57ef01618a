/*
 * Finds the purchasable product with the starter pack id among the configured products and returns
 * it as a Maybe.
 */
using Garvotor.Sylania.Shop.Domain;
using Garvotor.Sylania.Shop.Services;
using Functional.Maybe;
using UniRx;

namespace UnityEngine
{
    public class FetchAvailableStarterPackPromo : FetchAvailablePromo
    {
        private const string StarterPackId = "head_start_pack";
        private readonly ShopService shopService;
        
        public FetchAvailableStarterPackPromo(ShopService shopService)
        {
            this.shopService = shopService;
        }
        
        public Maybe<ProductDetails> Execute()
        {
            
            Maybe<ProductDetails> productDetailMaybe = Maybe<ProductDetails>.Nothing;
            shopService.GetConfiguredProductsAfterInitialization().SelectMany(l => l.ToObservable())
                .Where(product => product.Id.Equals(StarterPackId) && product.Purchasable)
                .Subscribe(details =>
                {
                    productDetailMaybe = details.ToMaybe();
                });

            // The value is read straight after subscribing, so it holds a product only if the
            // stream emitted synchronously, as when initialization has already completed. With
            // several matches, the last one wins.
            return productDetailMaybe;
        }
    }
}
