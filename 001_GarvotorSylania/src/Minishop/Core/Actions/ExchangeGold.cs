/*
 * Trades gold for a consumable through the minishop gateway, then copies the server's resulting
 * inventory into the local inventory service and into metrics. Execute first checks the local gold
 * balance against the item price. When there is enough gold, it returns the gateway's observable
 * wrapped so that SetUpdatedValues writes each emitted inventory and NotifyUpdate runs once on
 * completion.
 */
using Garvotor.Sylania.Inventory.Core.Actions.Messages;
using Garvotor.Sylania.Inventory.Core.Domain;
using Garvotor.Sylania.Minishop.Core.Domain;
using Garvotor.Sylania.Shared.Infrastructure;
using UniRx;

namespace Garvotor.Sylania.Minishop.Core.Actions
{
    public class ExchangeGold
    {
        private readonly InventoryService inventoryService;
        private readonly MinishopGateway minishopGateway;
        private Metrics metrics;

        /// <summary>
        /// Leaves every dependency null; only a subclass that overrides Execute can work from it.
        /// </summary>
        protected ExchangeGold()
        {
        }

        public ExchangeGold(InventoryService inventoryService, MinishopGateway minishopGateway, Metrics metrics)
        {
            this.inventoryService = inventoryService;
            this.minishopGateway = minishopGateway;
            this.metrics = metrics;
        }

        /// <summary>
        /// With too little gold, for example 20 gold against a price of 30, it returns a single
        /// Unit and completes without calling the gateway. A subscriber therefore cannot tell this
        /// case from a finished trade by the value alone.
        /// </summary>
        public virtual IObservable<Unit> Execute(MinishopItem purchasedItem)
        {
            int playerGold = inventoryService.Get(Currency.Gold);

            if (playerGold < purchasedItem.Price)
            {
                return Observable.ReturnUnit();
            }

            IObservable<Inventory.Core.Actions.Messages.Inventory> processedTrade = minishopGateway.TradeCurrency(purchasedItem.Currency);

            // The local state is updated only from what the server returns, never by subtracting
            // the price here. NotifyUpdate runs once, after completion, when all currencies are
            // set.
            // Callers receive the trade as Unit and their subscription makes it: each subscription
            // sends the trade once. Any error from the gateway reaches them through this observable.
            return processedTrade.Do(SetUpdatedValues)
               .DoOnCompleted(inventoryService.NotifyUpdate)
               .AsUnitObservable();
        }

        /// <summary>
        /// Overwrites the gold, lives and four power-up balances from the response rather than
        /// adjusting them, and reports each new amount to metrics. Lives also keep the server's
        /// limit and infinite flag.
        /// </summary>
        private void SetUpdatedValues(Inventory.Core.Actions.Messages.Inventory inventory)
        {
            inventoryService.Set(Currency.Gold, new DefaultInventoryCurrency(inventory.Gold));
            metrics.SetCurrencyBalance(Currency.Gold, inventory.Gold);
        
            inventoryService.Set(Currency.Lives, new LivesInventoryCurrency(inventory.Lives.Amount, inventory.Lives.Limit, inventory.Lives.Infinite));
            metrics.SetCurrencyBalance(Currency.Lives, inventory.Lives.Amount);
            
            inventoryService.Set(Currency.Bombs, new PowerUpsInventoryCurrency(inventory.Bombs.Amount));
            metrics.SetCurrencyBalance(Currency.Bombs, inventory.Bombs.Amount);
        
            inventoryService.Set(Currency.Skips, new PowerUpsInventoryCurrency(inventory.Skips.Amount));
            metrics.SetCurrencyBalance(Currency.Skips, inventory.Skips.Amount);
        
            inventoryService.Set(Currency.DoubleGuesses, new PowerUpsInventoryCurrency(inventory.DoubleGuesses.Amount));
            metrics.SetCurrencyBalance(Currency.DoubleGuesses, inventory.DoubleGuesses.Amount);
        
            inventoryService.Set(Currency.ExtraTimes, new PowerUpsInventoryCurrency(inventory.ExtraTimes.Amount));
            metrics.SetCurrencyBalance(Currency.ExtraTimes, inventory.ExtraTimes.Amount);
        }
    }
}
