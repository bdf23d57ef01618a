/*
 * Reads one currency's balance from the shared InventoryService on each call and keeps no copy of
 * its own.
 */
using Garvotor.Sylania.Inventory.Core.Domain;

namespace Garvotor.Sylania.Inventory.Core.Actions
{
    /// <summary>
    /// Reads the balance of one currency from the inventory.
    /// </summary>
    public class GetCurrency
    {
        private readonly InventoryService inventoryService;

        /// <summary>
        /// Leaves inventoryService unset, so a subclass built through this constructor has to
        /// override Execute.
        /// </summary>
        protected GetCurrency()
        {
        }

        public GetCurrency(InventoryService inventoryService)
        {
            this.inventoryService = inventoryService;
        }

        public virtual int Execute(Currency currency)
        {
            return inventoryService.Get(currency);
        }
    }
}
