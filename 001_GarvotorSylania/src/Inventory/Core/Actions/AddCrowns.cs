/*
 * Adds crowns straight to the inventory service, with no metrics report, unlike AddCurrency.
 */
using Garvotor.Sylania.Inventory.Core.Domain;

namespace Garvotor.Sylania.Inventory.Core.Actions
{
    /// <summary>
    /// Adds crowns won to the inventory.
    /// </summary>
    public class AddCrowns
    {
        private readonly InventoryService inventoryService;

        /// <summary>
        /// Leaves the service null, so only a subclass that overrides the virtual Execute can use
        /// this constructor without failing.
        /// </summary>
        protected AddCrowns()
        {
        }

        public AddCrowns(InventoryService inventoryService)
        {
            this.inventoryService = inventoryService;
        }

        public virtual void Execute(int amount)
        {
            inventoryService.Add(Currency.Crowns, amount);
        }
    }
}
