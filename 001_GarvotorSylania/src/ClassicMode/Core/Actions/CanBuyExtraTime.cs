/*
 * Decides whether the Extra Time power-up may be bought in classic mode. It takes the power-up
 * service's receipt as it is, but rebuilds it with its final flag set to false once Extra Time
 * appears among the power-ups already used.
 */
using Garvotor.Sylania.Inventory.Core.Actions;
using Garvotor.Sylania.PowerUps;
using Garvotor.Sylania.PowerUps.Core.Domain;
using Garvotor.Sylania.Shared.Core;

namespace Garvotor.Sylania.ClassicMode.Core.Actions
{
    public class CanBuyExtraTime
    {
        private readonly PowerUpsUsed powerUpsUsed;
        private readonly PowerUpService powerUpService;

        /// <summary>
        /// Both fields stay null here, so a subclass built through this constructor must override
        /// Execute.
        /// </summary>
        protected CanBuyExtraTime()
        {
        }

        public CanBuyExtraTime(PowerUpsUsed powerUpsUsed, PowerUpService powerUpService)
        {
            this.powerUpsUsed = powerUpsUsed;
            this.powerUpService = powerUpService;
        }

        public virtual PaymentReceipt Execute()
        {
            var isNotUsedYet = !powerUpsUsed.Get().Contains(PowerUp.ExtraTime);
            // The service is queried even when Extra Time was already used, because the rebuilt
            // receipt copies its source, amount and balance.
            var paymentReceipt = powerUpService.CanUsePowerUp(PowerUp.ExtraTime);
            return isNotUsedYet
                ? paymentReceipt
                : new PaymentReceipt(paymentReceipt.paymentFrom, paymentReceipt.amount, paymentReceipt.balance, false);
        }
    }
}
