/*
 * Credits each item of a product by mapping it through ShopCurrencies.Map and calling AddCurrency
 * with the Shop concept; SetAddCurrency must run before Accredit, since addCurrency starts unset.
 */
using System.Linq;
using Garvotor.Sylania.Integration.Shop;
using Garvotor.Sylania.Inventory.Core.Actions;
using Garvotor.Sylania.Shop.Domain;

namespace Garvotor.Sylania.Shop.Infrastructure
{
    public class PurchaseAccreditationService
    {
        private AddCurrency addCurrency;

        public void SetAddCurrency(AddCurrency addCurrency)
        {
            this.addCurrency = addCurrency;
        }

        public virtual void Accredit(ProductDetails product)
        {
            product.Items.ToList().ForEach(item => addCurrency.Execute(ShopCurrencies.Map(item.Product), item.Amount, AddCurrency.Concept.Shop));
        }
    }
}
