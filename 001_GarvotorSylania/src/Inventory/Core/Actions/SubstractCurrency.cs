/*
 * Spends a currency through the inventory service and reports the spending to metrics with the
 * balance left, the reason and the location. Lives take an extra step so the refill service can
 * react.
 */
using Garvotor.Sylania.Inventory.Core.Domain;
using Garvotor.Sylania.Shared.Infrastructure;

namespace Garvotor.Sylania.Inventory.Core.Actions
{
    /// <summary>
    /// Spends an amount of a currency, reports it to metrics and, for a life, lets the refill
    /// timer react.
    /// </summary>
    public class SubstractCurrency
    {
        private readonly InventoryService inventoryService;
        private readonly LivesRefillService refillService;
        private readonly Metrics metrics;

        protected SubstractCurrency()
        {
        }

        public SubstractCurrency(InventoryService inventoryService, LivesRefillService refillService, Metrics metrics)
        {
            this.inventoryService = inventoryService;
            this.refillService = refillService;
            this.metrics = metrics;
        }

        public virtual void Execute(Currency currency, int amount, SubstractReason reason, SubstractedAt location)
        {
            // The balance is lowered first, so the refill service and the metrics both see the
            // balance after spending.
            inventoryService.Subtract(currency, amount);
            if (currency == Currency.Lives)
            {
                refillService.ReactToSpentLife();
            }

            // The balance is read after subtracting: spending 2 gold from 5 reports 3 as the
            // balance.
            metrics.CurrencySpent(currency, amount, inventoryService.Get(currency), reason, location);
        }
    }
}
