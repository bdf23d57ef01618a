using Garvotor.Sylania.Inventory.Core.Domain;

namespace Garvotor.Sylania.Inventory.Core.Actions
{
    /// <summary>
    /// Tells whether the inventory holds at least an amount of a currency.
    /// </summary>
    public class HasEnoughCurrency
    {
        private readonly InventoryService inventoryService;

        protected HasEnoughCurrency()
        {
        }

        public HasEnoughCurrency(InventoryService inventoryService)
        {
            this.inventoryService = inventoryService;
        }

        public virtual bool Execute(Currency currency, int amount)
        {
            return inventoryService.HasEnough(currency, amount);
        }
    }
}
