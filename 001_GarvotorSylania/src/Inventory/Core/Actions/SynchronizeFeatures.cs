/*
 * Refreshes only the feature flags from the server inventory. Each inventory the gateway stream
 * emits is written into InventoryService through Set(Features), which also raises an
 * inventory-change event. Errors go to PublishError with the given error observer, and the result
 * carries only Unit, so callers see completion and not the data.
 */
using Garvotor.Sylania.Inventory.Core.Domain;
using Garvotor.Sylania.Shared.Core;
using UniRx;

namespace Garvotor.Sylania.Inventory.Core.Actions
{
    public class SynchronizeFeatures
    {
        private readonly InventoryGateway inventoryGateway;
        private readonly InventoryService inventoryService;
        private readonly IObserver<System.Exception> errorPublisher;

        /// <summary>
        /// Leaves every field unset, and Execute depends on them, so an instance built this way is
        /// usable only where Execute is overridden.
        /// </summary>
        protected SynchronizeFeatures()
        {
        }

        public SynchronizeFeatures(InventoryGateway inventoryGateway, InventoryService inventoryService,
            IObserver<System.Exception> errorPublisher)
        {
            this.errorPublisher = errorPublisher;
            this.inventoryGateway = inventoryGateway;
            this.inventoryService = inventoryService;
        }

        /// <summary>
        /// Nothing is written until the returned stream is subscribed. UpdateFeatures runs once for
        /// each inventory that passes through.
        /// </summary>
        public virtual IObservable<Unit> Execute()
        {
            return inventoryGateway.GetInventory()
                .Do(UpdateFeatures)
                .PublishError(errorPublisher)
                .AsUnitObservable();
        }

        private void UpdateFeatures(Messages.Inventory inventory)
        {
            inventoryService.Set(inventory.Features);
        }
    }
}
