using Garvotor.Sylania.Inventory.Core.Domain;
using Garvotor.Sylania.PowerUps.Payment;
using Garvotor.Sylania.PowerUps.Shared;
using Garvotor.Sylania.Shared.Core;

namespace Garvotor.Sylania.Integration.PowerUps
{
    /// <summary>
    /// A power-up as the inventory holds it: how many are in stock, whether it is locked for this
    /// player, and whether a pass makes it unlimited.
    /// </summary>
    public class CurrencyPowerUpInventoryModuleGateway : CurrencyPowerUpInventoryGateway
    {
        private readonly InventoryService inventoryService;
        private readonly IsPowerUpLocked isPowerUpLocked;

        public CurrencyPowerUpInventoryModuleGateway(InventoryService inventoryService, IsPowerUpLocked isPowerUpLocked)
        {
            this.inventoryService = inventoryService;
            this.isPowerUpLocked = isPowerUpLocked;
        }

        public CurrencyPowerUp Get(PowerUp powerUp)
        {
            var currency = CurrencyMapper.Map(powerUp);
            return new CurrencyPowerUp(inventoryService.Get(currency), isPowerUpLocked.IsLocked(powerUp),
                inventoryService.HasAvailablePass(currency));
        }
    }
}
