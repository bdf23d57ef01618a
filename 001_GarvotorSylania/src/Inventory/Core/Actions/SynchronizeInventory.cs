/*
 * Performs the full inventory sync. Each inventory the gateway emits is copied into
 * InventoryService in a fixed order: currencies (with balance metrics and lives refill data), then
 * passes, then the last-updated stamp. When the gateway stream completes, one more NotifyUpdate
 * fires. Set(Currency, ...) does not notify on its own, so listeners see currency changes only
 * through the Set(Features) and Set(Passes) notifications and this final one. Errors go to
 * PublishError after the values are reduced to Unit.
 */
using System;
using Garvotor.Sylania.Inventory.Core.Actions.Messages;
using Garvotor.Sylania.Inventory.Core.Domain;
using Garvotor.Sylania.Shared.Core;
using Garvotor.Sylania.Shared.Infrastructure;
using UniRx;

namespace Garvotor.Sylania.Inventory.Core.Actions
{
    public class SynchronizeInventory
    {
        private readonly InventoryGateway inventoryGateway;
        private readonly InventoryService inventoryService;
        private readonly LivesRefillService livesRefillService;
        private readonly Garvotor.Sylania.Shared.Infrastructure.Metrics metrics;
        private readonly IObserver<Exception> errorPublisher;
        private readonly Clock clock;

        protected SynchronizeInventory()
        {
        }

        public SynchronizeInventory(
            InventoryGateway inventoryGateway,
            InventoryService inventoryService,
            LivesRefillService livesRefillService,
            Garvotor.Sylania.Shared.Infrastructure.Metrics metrics,
            Clock clock,
            IObserver<Exception> errorPublisher
        )
        {
            this.inventoryGateway = inventoryGateway;
            this.inventoryService = inventoryService;
            this.livesRefillService = livesRefillService;
            this.metrics = metrics;
            this.errorPublisher = errorPublisher;
            this.clock = clock;
        }

        /// <summary>
        /// The Do steps run in the listed order for every emitted inventory. An exception in one
        /// step, such as NegativeCurrencyException from a negative amount, stops the remaining
        /// steps for that item, and the values written before it stay stored.
        /// </summary>
        public virtual IObservable<Unit> Execute()
        {
            return inventoryGateway.GetInventory()
                .Do(SetCurrencies)
                .Do(SetPasses)
                .Do(SetLastUpdated)
                .DoOnCompleted(inventoryService.NotifyUpdate)
                .AsUnitObservable()
                .PublishError(errorPublisher);
        }

        /// <summary>
        /// Stamps the sync time from the clock in UTC. GetPass counts each pass's remaining millis
        /// from this stamp, so it runs after SetPasses for the same inventory.
        /// </summary>
        private void SetLastUpdated(Messages.Inventory obj)
        {
            inventoryService.SetLastUpdated(clock.NowInUTC());
        }

        private void SetPasses(Messages.Inventory inventory)
        {
            inventoryService.Set(inventory.Passes);
        }

        /// <summary>
        /// Writes gold, tickets, lives and power-ups, then the refill data and features. Each
        /// currency is stored before its balance is reported to metrics.
        /// </summary>
        private void SetCurrencies(Messages.Inventory inventory)
        {
            SetGoldToInventory(inventory);
            SetTicketsToInventory(inventory);
            SetLivesToInventory(inventory);
            SetPowerUpsToInventory(inventory);
            SetRefillDataToInventory(inventory);
        }

        private void SetTicketsToInventory(Messages.Inventory inventory)
        {
            inventoryService.Set(Currency.Tickets, new DefaultInventoryCurrency(inventory.Tickets));
            metrics.SetCurrencyBalance(Currency.Tickets, inventory.Tickets);
        }

        private void SetGoldToInventory(Messages.Inventory inventory)
        {
            inventoryService.Set(Currency.Gold, new DefaultInventoryCurrency(inventory.Gold));
            metrics.SetCurrencyBalance(Currency.Gold, inventory.Gold);
        }

        /// <summary>
        /// Lives keep their limit and infinite flag alongside the amount.
        /// InventoryService.HasEnough and Subtract rely on that flag to skip checks.
        /// </summary>
        private void SetLivesToInventory(Messages.Inventory inventory)
        {
            inventoryService.Set(Currency.Lives, MapToLivesInventoryCurrency(inventory));
            metrics.SetCurrencyBalance(Currency.Lives, inventory.Lives.Amount);
        }

        private static LivesInventoryCurrency MapToLivesInventoryCurrency(Messages.Inventory inventory)
        {
            return new LivesInventoryCurrency(inventory.Lives.Amount, inventory.Lives.Limit, inventory.Lives.Infinite);
        }

        /// <summary>
        /// These four currencies are the ones CurrencyEx.IsPowerUp lists. InventoryService.MapTo
        /// also rebuilds them as PowerUpsInventoryCurrency, so GetPowerUpInventoryCurrency can cast
        /// them.
        /// </summary>
        private void SetPowerUpsToInventory(Messages.Inventory inventory)
        {
            inventoryService.Set(Currency.Bombs, MapToPowerUpInventoryCurrency(inventory.Bombs));
            metrics.SetCurrencyBalance(Currency.Bombs, inventory.Bombs.Amount);
            inventoryService.Set(Currency.Skips, MapToPowerUpInventoryCurrency(inventory.Skips));
            metrics.SetCurrencyBalance(Currency.Skips, inventory.Skips.Amount);
            inventoryService.Set(Currency.DoubleGuesses, MapToPowerUpInventoryCurrency(inventory.DoubleGuesses));
            metrics.SetCurrencyBalance(Currency.DoubleGuesses, inventory.DoubleGuesses.Amount);
            inventoryService.Set(Currency.ExtraTimes, MapToPowerUpInventoryCurrency(inventory.ExtraTimes));
            metrics.SetCurrencyBalance(Currency.ExtraTimes, inventory.ExtraTimes.Amount);
        }

        private static PowerUpsInventoryCurrency MapToPowerUpInventoryCurrency(PowerUpInventoryItem powerUp)
        {
            return new PowerUpsInventoryCurrency(powerUp.Amount);
        }

        /// <summary>
        /// Passes the lives numbers to LivesRefillService, which may schedule the full-refill
        /// notification and restart its refill timer. It then stores the features, which notifies
        /// listeners.
        /// </summary>
        private void SetRefillDataToInventory(Messages.Inventory inventory)
        {
            livesRefillService.SetRefillData(inventory.Lives.Amount, inventory.Lives.Limit,
                inventory.SecondsBetweenLifeRefills, inventory.SecondsUntilLifeRefill);

            inventoryService.Set(inventory.Features);
        }
    }
}
