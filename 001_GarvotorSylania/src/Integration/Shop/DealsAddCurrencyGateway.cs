/*
 * Credits a deal's reward to the inventory, translating the shop's currency into the inventory's
 * by name and tagging the credit with the Shop concept.
 */
using Garvotor.Sylania.Inventory.Core.Actions;
using Garvotor.Sylania.Shop.Deals;
using Garvotor.Sylania.Shop.Domain;

namespace Garvotor.Sylania.Integration.Shop
{
    /// <summary>
    /// Credits a deal's reward to the inventory.
    /// </summary>
    public class DealsAddCurrencyGateway : AddCurrencyGateway
    {
        private readonly AddCurrency addCurrency;

        public DealsAddCurrencyGateway(AddCurrency addCurrency)
        {
            this.addCurrency = addCurrency;
        }

        public void Execute(Currency currency, int amount)
        {
            // If a shop currency has no inventory member of the same name, Enum.Parse throws
            // before anything is credited.
            addCurrency.Execute(ShopCurrencies.Map(currency), amount, AddCurrency.Concept.Shop);
        }
    }
}
