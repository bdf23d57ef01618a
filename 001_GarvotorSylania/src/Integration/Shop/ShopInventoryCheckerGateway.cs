/*
 * Serves the shop's inventory reads through the inventory service: each shop currency is first
 * mapped to an inventory currency by ShopCurrencies.Map, then its balance, its pass state or its
 * change stream is read. The class keeps no state besides the service.
 */
using System;
using Garvotor.Sylania.Inventory.Core.Domain;
using Garvotor.Sylania.Shop.Core.Shared;
using UniRx;
using Currency = Garvotor.Sylania.Shop.Domain.Currency;

namespace Garvotor.Sylania.Integration.Shop
{
    /// <summary>
    /// The shop reads stock, passes and changes from the inventory.
    /// </summary>
    public class ShopInventoryCheckerGateway : ShopInventoryGateway
    {
        private readonly InventoryService inventoryService;

        public ShopInventoryCheckerGateway(InventoryService inventoryService)
        {
            this.inventoryService = inventoryService;
        }

        public int GetStock(Currency gold)
        {
            return inventoryService.Get(ShopCurrencies.Map(gold));
        }

        public ShopCurrencyPowerUp GetCurrencyPowerUp(Currency currency)
        {
            var inventoryCurrency = ShopCurrencies.Map(currency);
            return new ShopCurrencyPowerUp(inventoryService.Get(inventoryCurrency),
                inventoryService.HasAvailablePass(inventoryCurrency));
        }

        public IDisposable DoOnInventoryChange(Action action)
        {
            // The emitted change value is dropped, so the action only learns that something
            // changed. Disposing the returned subscription stops the calls.
            return inventoryService.OnInventoryChange().Subscribe(_ => action());
        }
    }
}
