/*
 * Pays for a power-up and records the spend. UsePowerUp tries the pass handler, then one unit of
 * the power-up's own stock, and otherwise returns whatever the gold handler gives; only the stock
 * branch does its bookkeeping here. CanUsePowerUp checks in the same order without spending, and
 * GetCost prices either currency.
 */
using Garvotor.Sylania.Inventory.Core.Actions;
using Garvotor.Sylania.Inventory.Core.Domain;
using Garvotor.Sylania.PowerUps.Core.Domain;
using Garvotor.Sylania.PowerUps.Payment;
using Garvotor.Sylania.Shared.Core;
using Garvotor.Sylania.Shared.Core.Domain;
using Garvotor.Sylania.Shared.Infrastructure;

namespace Garvotor.Sylania.PowerUps
{
    /// <summary>
    /// Pays for a power-up from the first source that can: an available pass, the stock of that
    /// power-up, then gold.
    /// </summary>
    public class PowerUpService
    {
        private const int OneUnit = 1;

        private readonly PayWithAvailablePass payWithAvailablePass;
        private readonly PayWithGold payWithGold;
        private readonly InventoryService inventoryService;
        private readonly SubstractCurrency substractCurrency;
        private readonly PowerUpsUsed powerUpsUsed;
        private readonly ConsumablesRepository consumablesRepository;
        private readonly Metrics metrics;

        /// <summary>
        /// Only a subclass can use this constructor, and it sets no dependency.
        /// </summary>
        protected PowerUpService()
        {
        }

        public PowerUpService(PayWithAvailablePass payWithAvailablePass, PayWithGold payWithGold,
            InventoryService inventoryService, SubstractCurrency substractCurrency, PowerUpsUsed powerUpsUsed,
            ConsumablesRepository consumablesRepository, Metrics metrics)
        {
            this.payWithAvailablePass = payWithAvailablePass;
            this.payWithGold = payWithGold;
            this.inventoryService = inventoryService;
            this.substractCurrency = substractCurrency;
            this.powerUpsUsed = powerUpsUsed;
            this.consumablesRepository = consumablesRepository;
            this.metrics = metrics;
        }

        public virtual PaymentReceipt UsePowerUp(PowerUp powerUp, Category category, GameMode gameMode, string stepType = null)
        {
            // The pass handler always returns a receipt; only a succeeded one ends the method
            // here.
            var passReceipt = payWithAvailablePass.Handle(powerUp, category, gameMode, stepType);
            if (passReceipt.Succeed())
            {
                return passReceipt;
            }

            var currency = CurrencyMapper.Map(powerUp);
            var stock = inventoryService.Get(currency);
            // With zero or negative stock, the gold handler's receipt is returned unchanged.
            if (stock < OneUnit)
            {
                return payWithGold.Handle(powerUp, category, gameMode, stepType);
            }

            // Stock path: metrics, then one unit subtracted with the game mode's concept, the
            // power-up recorded as used, and one unit added to consumables.
            metrics.UsePowerUp(powerUp, category, PaymentFrom.Stock, gameMode, stepType);
            substractCurrency.Execute(currency, OneUnit, SubstractReason.PowerUps,
                global::Garvotor.Sylania.PowerUps.Payment.Payment.GetConceptByGameMode(gameMode));
            powerUpsUsed.Add(powerUp);
            consumablesRepository.Add(currency, OneUnit);
            // The stock in the receipt is the value read before spending: with 3 in stock it reads
            // 3, while the inventory now holds 2.
            return new PaymentReceipt(PaymentFrom.Stock, OneUnit, stock, true);
        }

        public virtual PaymentReceipt CanUsePowerUp(PowerUp powerUp)
        {
            var currency = CurrencyMapper.Map(powerUp);
            // The pass is checked on the inventory alone here, with none of the category or game
            // mode that UsePowerUp's pass handler gets.
            if (inventoryService.HasAvailablePass(currency))
            {
                return PaymentReceipt.PaymentSuccessfully(PaymentFrom.UnlimitedPowerUp);
            }

            var stock = inventoryService.Get(currency);
            return stock >= OneUnit
                ? new PaymentReceipt(PaymentFrom.Stock, OneUnit, stock, true)
                : payWithGold.CanHandle(powerUp);
        }

        public virtual int GetCost(PowerUp powerUp, Currency currency)
        {
            // Any currency other than gold costs one unit.
            return currency == Currency.Gold ? payWithGold.GetCost(powerUp) : OneUnit;
        }
    }
}
