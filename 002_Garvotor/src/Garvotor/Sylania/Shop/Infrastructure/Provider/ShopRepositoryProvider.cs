/*
 * Supplies the deal repositories by type through DependencyProvider.GetOrInstanciate, each with a
 * factory lambda. The traded-deals entry is requested as the abstract TradedDealsRepository but
 * built as UnityTradedDealsRepository. It and DealIdRepository read LocalPersistence only when
 * their factory runs, so SetLocalPersistence must come before that.
 */
using Garvotor.Sylania.Shared.Infrastructure.Provider;
using Garvotor.Sylania.Shop.Deals;
using Garvotor.Sylania.Shop.Services;
using UnityEngine.Assertions;

namespace Garvotor.Sylania.Shop.Infrastructure.Provider
{
    public static class ShopRepositoryProvider
    {
        public static TradedDealsRepository ProvideTradedDealsRepository()
        {
            return DependencyProvider.GetOrInstanciate<TradedDealsRepository>(() =>
            {
                return new UnityTradedDealsRepository(
                    ShopConfigurationProvider.ProvideLocalPersistence());
            });
        }

        public static DealsRepository ProvideDealsRepository()
        {
            return DependencyProvider.GetOrInstanciate<DealsRepository>(() =>
            {
                return new DealsRepository();
            });
        }

        public static DealIdRepository ProvideDealIdsRepository()
        {
            return DependencyProvider.GetOrInstanciate<DealIdRepository>(() =>
            {
                return new DealIdRepository(
                    ShopConfigurationProvider.ProvideLocalPersistence());
            });
        }
    }
}
