using Garvotor.Sylania.Inventory.Core.Actions;
using Garvotor.Sylania.Inventory.Core.Domain;
using Garvotor.Sylania.Shop.Core.Shared;
using Garvotor.Sylania.Shop.Deals.Domain;

namespace Garvotor.Sylania.Integration.Shop
{
    /// <summary>
    /// Trades a deal whose reward lasts a while: its cost leaves the inventory and a pass for the
    /// reward's currency and duration enters it.
    /// </summary>
    public class TradeDurableDealInventoryModuleGateway : TradeDurableDealInventoryGateway
    {
        private readonly InventoryService inventoryService;
        private readonly SubstractCurrency substractCurrency;

        public TradeDurableDealInventoryModuleGateway(InventoryService inventoryService,
            SubstractCurrency substractCurrency)
        {
            this.inventoryService = inventoryService;
            this.substractCurrency = substractCurrency;
        }

        public void Execute(Deal deal)
        {
            if (!deal.ItsFree())
            {
                var cost = deal.GetCost();
                substractCurrency.Execute(ShopCurrencies.Map(cost.GetCurrency()), cost.GetAmount(),
                    SubstractReason.TradeProduct, SubstractedAt.Shop);
            }
            var reward = deal.GetReward();
            inventoryService.AddPass(ShopCurrencies.Map(reward.GetCurrency()), reward.GetDurationInSeconds() * 1000);
        }
    }
}
