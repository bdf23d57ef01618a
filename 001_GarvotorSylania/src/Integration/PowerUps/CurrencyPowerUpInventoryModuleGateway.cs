using Garvotor.Sylania.Inventory.Core.Domain;
using Garvotor.Sylania.PowerUps.Payment;
using Garvotor.Sylania.PowerUps.Shared;
using Garvotor.Sylania.Shared.Core;

namespace Garvotor.Sylania.Integration.PowerUps
{
    /// <summary>
    /// A power-up as the inventory holds it: how many are in stock, and whether a pass makes it
    /// unlimited.
    /// </summary>
    public class CurrencyPowerUpInventoryModuleGateway : CurrencyPowerUpInventoryGateway
    {
        private readonly InventoryService inventoryService;

        public CurrencyPowerUpInventoryModuleGateway(InventoryService inventoryService)
        {
            this.inventoryService = inventoryService;
        }

        public CurrencyPowerUp Get(PowerUp powerUp)
        {
            var currency = CurrencyMapper.Map(powerUp);
            return new CurrencyPowerUp(inventoryService.Get(currency), false, inventoryService.HasAvailablePass(currency));
        }
    }
}
