/*
 * Checks whether the inventory can pay a deal's cost, after translating the shop currency into the
 * inventory one.
 */
using Garvotor.Sylania.Inventory.Core.Actions;
using Garvotor.Sylania.Shop.Core.Shared;
using Garvotor.Sylania.Shop.Deals.Domain;

namespace Garvotor.Sylania.Integration.Shop
{
    /// <summary>
    /// Whether the inventory holds a deal's cost; a free deal always can be had.
    /// </summary>
    public class HasEnoughCurrencyInInventoryModuleGateway : HasEnoughCurrencyInInventoryGateway
    {
        private readonly HasEnoughCurrency hasEnoughCurrency;

        public HasEnoughCurrencyInInventoryModuleGateway(HasEnoughCurrency hasEnoughCurrency)
        {
            this.hasEnoughCurrency = hasEnoughCurrency;
        }

        public bool Execute(Deal deal)
        {
            // A free deal returns here, before GetCost is read, so its cost is never mapped or
            // checked.
            if (deal.ItsFree())
            {
                return true;
            }
            var cost = deal.GetCost();
            // Example: a deal costing 50 Gold calls HasEnoughCurrency with the inventory's Gold
            // and 50.
            return hasEnoughCurrency.Execute(ShopCurrencies.Map(cost.GetCurrency()), cost.GetAmount());
        }
    }
}
