/*
 * Registers and looks up the inventory service and the lives refill service in the shared
 * DependencyProvider. SetInventoryService builds a new InventoryService from a clock, while
 * SetLivesRefillService stores an instance the caller built. The Provide methods read back what
 * the Set methods stored.
 */
using Garvotor.Sylania.Inventory.Core.Domain;
using Garvotor.Sylania.Shared.Core;
using Garvotor.Sylania.Shared.Infrastructure.Provider;

namespace Garvotor.Sylania.Inventory.Infrastructure.Provider
{
    public static class InventoryServicesProvider
    {
        public static InventoryService ProvideInventoryService()
        {
            return DependencyProvider.Get<InventoryService>();
        }

        public static void SetInventoryService(Clock clock)
        {
            DependencyProvider.Set<InventoryService>(new InventoryService(clock));
        }

        public static LivesRefillService ProvideLiveRefillServiceService()
        {
            return DependencyProvider.Get<LivesRefillService>();
        }

        public static void SetLivesRefillService(LivesRefillService livesRefillService)
        {
            DependencyProvider.Set<LivesRefillService>(livesRefillService);
        }
    }
}
