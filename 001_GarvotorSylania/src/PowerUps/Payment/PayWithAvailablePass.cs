/*
 * Pays for a power-up from an unlimited pass instead of currency. If the inventory reports an
 * available pass for the power-up's currency, the use is logged to metrics, the power-up is added
 * to the used list and a successful receipt is returned. When there is no pass, nothing is spent
 * or recorded.
 */
using Newtonsoft.Json;
using Garvotor.Sylania.Inventory.Core;
using Garvotor.Sylania.Inventory.Core.Actions;
using Garvotor.Sylania.Inventory.Core.Domain;
using Garvotor.Sylania.PowerUps.Core.Domain;
using Garvotor.Sylania.Shared.Core;
using Garvotor.Sylania.Shared.Core.Domain;
using Garvotor.Sylania.Shared.Infrastructure;

namespace Garvotor.Sylania.PowerUps.Payment
{
    public class PayWithAvailablePass : global::Garvotor.Sylania.PowerUps.Payment.Payment
    {
        private readonly InventoryService inventoryService;
        private readonly Metrics metrics;
        private readonly PowerUpsUsed powerUpsUsed;

        protected PayWithAvailablePass()
        {
        }
        
        public PayWithAvailablePass(InventoryService inventoryService, Metrics metrics, PowerUpsUsed powerUpsUsed)
        {
            this.inventoryService = inventoryService;
            this.metrics = metrics;
            this.powerUpsUsed = powerUpsUsed;
        }

        public virtual PaymentReceipt Handle(PowerUp powerUp, Category category, GameMode gameMode, string stepType = null)
        {
            // CurrencyMapper turns the power-up into the inventory currency whose pass is checked.
            if(inventoryService.HasAvailablePass(CurrencyMapper.Map(powerUp)))
            {
                metrics.UsePowerUp(powerUp, category, PaymentFrom.UnlimitedPowerUp, gameMode, stepType);
                powerUpsUsed.Add(powerUp);
                return PaymentReceipt.PaymentSuccessfully(PaymentFrom.UnlimitedPowerUp);
            }
            // The failed receipt still names the pass as its source.
            return PaymentReceipt.PaymentFailed(PaymentFrom.UnlimitedPowerUp);
        }
    }
}
