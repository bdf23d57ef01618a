/*
 * Static factories for the AddCurrency, HasEnoughCurrency and SubstractCurrency actions. Each goes
 * through DependencyProvider.GetOrInstanciate with a lambda that builds the action from services
 * taken from InventoryServicesProvider and SharedServicesProvider. The services are looked up
 * inside the lambda, so they are read when it runs and not when the Provide method is called. The
 * InventoryServicesProvider Set methods must have run by then for a registered service to be
 * found.
 */
using Garvotor.Sylania.Inventory.Core.Actions;
using Garvotor.Sylania.Inventory.Core.Domain;
using Garvotor.Sylania.Shared.Infrastructure.Provider;
using Garvotor.Sylania.Shared.Infrastructure;

namespace Garvotor.Sylania.Inventory.Infrastructure.Provider
{
    public static class InventoryActionProvider
    {
        public static AddCurrency ProvideAddCurrency()
        {
            return DependencyProvider.GetOrInstanciate<AddCurrency>(() =>
            {
                InventoryService inventoryService = InventoryServicesProvider.ProvideInventoryService();
                Metrics metrics = SharedServicesProvider.ProvideMetrics();
                return new AddCurrency(inventoryService, metrics);
            });
        }

        public static HasEnoughCurrency ProvideHasEnoughCurrency()
        {
            return DependencyProvider.GetOrInstanciate<HasEnoughCurrency>(() =>
            {
                InventoryService inventoryService = InventoryServicesProvider.ProvideInventoryService();
                return new HasEnoughCurrency(inventoryService);
            });
        }

        public static SubstractCurrency ProvideSubstractCurrency()
        {
            return DependencyProvider.GetOrInstanciate<SubstractCurrency>(() =>
                {
                    InventoryService inventoryService = InventoryServicesProvider.ProvideInventoryService();
                    // Subtraction is the only action here that also takes the lives refill
                    // service.
                    LivesRefillService refillService = InventoryServicesProvider.ProvideLiveRefillServiceService();
                    Metrics metrics = SharedServicesProvider.ProvideMetrics();
                    return new SubstractCurrency(inventoryService, refillService, metrics);
                }
            );
        }
    }
}
