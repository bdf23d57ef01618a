/*
 * Re-syncs only the lives part of the inventory. LivesRefillService runs it when its refill timer
 * is due and after a life is spent at full lives. It first hands the fresh refill timing back to
 * LivesRefillService, which restarts that timer, then stores the lives currency and notifies
 * listeners, then reports the lives balance. Passes, features, other currencies and the
 * last-updated stamp are left as they were.
 */
using System;
using Garvotor.Sylania.Inventory.Core.Actions.Messages;
using Garvotor.Sylania.Inventory.Core.Domain;
using Garvotor.Sylania.Shared.Core;
using Garvotor.Sylania.Shared.Infrastructure;
using UniRx;

namespace Garvotor.Sylania.Inventory.Core.Actions
{
    public class SynchronizeLives
    {
        private readonly InventoryGateway inventoryGateway;
        private readonly InventoryService inventoryService;
        private readonly LivesRefillService livesRefillService;
        private readonly Garvotor.Sylania.Shared.Infrastructure.Metrics metrics;
        private readonly IObserver<Exception> errorPublisher;
        private readonly Clock clock;

        /// <summary>
        /// Leaves all fields unset, so only an override of Execute works on an instance built this
        /// way.
        /// </summary>
        protected SynchronizeLives()
        {
        }

        public SynchronizeLives(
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
            this.clock = clock;
            this.errorPublisher = errorPublisher;
        }

        /// <summary>
        /// SetRefillData runs first, so the refill timer is rescheduled before listeners are
        /// notified of the new lives count.
        /// </summary>
        public virtual IObservable<Unit> Execute()
        {
            return inventoryGateway.GetInventory()
                .Do(SetRefillData)
                .Do(SetInventoryLives)
                .Do(SendCurrencyBalanceMetrics)
                .AsUnitObservable()
                .PublishError(errorPublisher);
        }

        private void SetRefillData(Messages.Inventory inventory)
        {
            livesRefillService.SetRefillData(
                inventory.Lives.Amount,
                inventory.Lives.Limit,
                inventory.SecondsBetweenLifeRefills,
                inventory.SecondsUntilLifeRefill
            );
        }

        /// <summary>
        /// Unlike InventoryService.Set for a currency, this step notifies explicitly, because no
        /// completion notification follows in this chain.
        /// </summary>
        private void SetInventoryLives(Messages.Inventory inventory)
        {
            var lives = new LivesInventoryCurrency(inventory.Lives.Amount, inventory.Lives.Limit,
                inventory.Lives.Infinite);
            inventoryService.Set(Domain.Currency.Lives, lives);
            inventoryService.NotifyUpdate();
        }

        private void SendCurrencyBalanceMetrics(Messages.Inventory inventory)
        {
            metrics.SetCurrencyBalance(Domain.Currency.Lives, inventory.Lives.Amount);
        }
    }
}
