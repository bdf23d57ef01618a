/*
 * Credits a bought product to the inventory by adding each item's amount as its own Shop-concept
 * credit.
 */
using Garvotor.Sylania.Inventory.Core.Actions;
using Garvotor.Sylania.Shop.Core.Shared;
using Garvotor.Sylania.Shop.Domain;

namespace Garvotor.Sylania.Integration.Shop
{
    /// <summary>
    /// Credits each item of a bought product to the inventory.
    /// </summary>
    public class PurchaseAccreditationInventoryModuleGateway : PurchaseAccreditationInventoryGateway
    {
        private readonly AddCurrency addCurrency;

        public PurchaseAccreditationInventoryModuleGateway(AddCurrency addCurrency)
        {
            this.addCurrency = addCurrency;
        }

        public void Accredit(ProductDetails product)
        {
            // An empty item list credits nothing. Two items of the same currency are added one
            // after the other, so their amounts sum.
            foreach (var item in product.Items)
            {
                // If an item's currency fails to map, the exception stops the loop, and the items
                // before it stay credited.
                addCurrency.Execute(ShopCurrencies.Map(item.Product), item.Amount, AddCurrency.Concept.Shop);
            }
        }
    }
}
