/*
 * Pays for a power-up use with an unlimited pass. It maps the power-up to its currency and asks
 * the inventory whether a pass for that currency is available. On success it records the use in
 * metrics and returns a successful receipt. Otherwise it returns a failed receipt. Both receipts
 * are attributed to the unlimited-power-up source, so callers can tell this payment route apart.
 */
using Garvotor.Sylania.Inventory.Core;
using Garvotor.Sylania.Inventory.Core.Actions;
using Garvotor.Sylania.Inventory.Core.Domain;
using Garvotor.Sylania.Shared.Core;
using Garvotor.Sylania.Shared.Core.Domain;
using Garvotor.Sylania.Shared.Infrastructure;

namespace Garvotor.Sylania.PowerUps.Payment
{
    public class PayWithUnlimitedPowerUp : Payment
    {

        private readonly InventoryService inventoryService;
        private readonly Metrics metrics;

        protected PayWithUnlimitedPowerUp()
        {
        }

        public PayWithUnlimitedPowerUp(InventoryService inventoryService, Metrics metrics)
        {
            this.inventoryService = inventoryService;
            this.metrics = metrics;
        }

        public virtual PaymentReceipt Handle(PowerUp powerUp, Category category, GameMode gameMode, 
            string stepType = null)
        {
            if (inventoryService.HasAvailablePass(CurrencyMapper.Map(powerUp)))
            {
                // Metrics are recorded only on the success path. stepType is passed through as
                // given and is null when the caller omits it.
                metrics.UsePowerUp(powerUp, category, PaymentFrom.UnlimitedPowerUp, gameMode, stepType);
                return PaymentReceipt.PaymentSuccessfully(PaymentFrom.UnlimitedPowerUp);
            }

            return PaymentReceipt.PaymentFailed(PaymentFrom.UnlimitedPowerUp);
        }
    }
}
