/*
 * Supplies shop actions through DependencyProvider.GetOrInstanciate. The factories build each
 * action on the shop service from ShopServicesProvider, except the editor purchase action.
 */
using Garvotor.Sylania.Shared.Infrastructure.Provider;
using Garvotor.Sylania.Shop.Core.Actions;
using Garvotor.Sylania.Shop.Services;
using UnityEngine;

namespace Garvotor.Sylania.Shop.Infrastructure.Provider
{
    public static class ShopActionProvider
    {
        public static RetrieveProduct ProvideRetrieveProduct()
        {
            return DependencyProvider.GetOrInstanciate<RetrieveProduct>(() =>
                new RetrieveProduct(ShopServicesProvider.ProvideShopService()));
        }

        public static BuyProduct ProvideBuyProduct()
        {
            return DependencyProvider.GetOrInstanciate<BuyProduct>(() =>
            {
                // In the editor this returns EditorBuyProduct before the metrics or the shop
                // service are requested; elsewhere UnityBuyProduct receives both.
                if(Garvotor.Sylania.Shared.Core.Service.ClientEnvironment.IsEditor()) return new EditorBuyProduct();
                
                var metrics = ShopConfigurationProvider.ProvideShopMetrics();
                var service = ShopServicesProvider.ProvideShopService();
                return new UnityBuyProduct(service, metrics);
            });
        }

        public static FetchAvailablePromo ProvideFetchAvailablePromo()
        {
            // The FetchAvailablePromo factory builds the starter-pack implementation.
            return DependencyProvider.GetOrInstanciate<FetchAvailablePromo>(() => 
                new FetchAvailableStarterPackPromo(ShopServicesProvider.ProvideShopService()));
        }
    }
}
