using System;
using Garvotor.Sylania.AppSettings.Core.Domain.Services;
using Garvotor.Sylania.Inventory.Core.Domain;
using Garvotor.Sylania.Shared.Core;
using Garvotor.Sylania.Shared.Infrastructure;
using UniRx;

namespace Garvotor.Sylania.Inventory.Core.Actions
{
    /// <summary>
    /// Refills the lives for the gold the settings ask: the server takes the gold and refills, then
    /// the inventory spends that gold and fills the lives up to their limit, and the spending is
    /// reported where it happened. A refused payment changes nothing and goes to the error
    /// publisher.
    /// </summary>
    public class PayToRefillLives
    {
        private readonly InventoryGateway inventoryGateway;
        private readonly InventoryService inventoryService;
        private readonly AppSettingsService appSettingsService;
        private readonly Metrics metrics;
        private readonly IObserver<Exception> errorPublisher;

        protected PayToRefillLives()
        {
        }

        public PayToRefillLives(InventoryGateway inventoryGateway, InventoryService inventoryService,
            AppSettingsService appSettingsService, Metrics metrics, IObserver<Exception> errorPublisher)
        {
            this.inventoryGateway = inventoryGateway;
            this.inventoryService = inventoryService;
            this.appSettingsService = appSettingsService;
            this.metrics = metrics;
            this.errorPublisher = errorPublisher;
        }

        public virtual IObservable<Unit> Execute(SubstractedAt location)
        {
            var config = appSettingsService.Get().PayToRefillLives;
            return inventoryGateway.PayToRefillLives(config)
                .Do(_ => Refill(config.Cost, location))
                .PublishError(errorPublisher);
        }

        private void Refill(int cost, SubstractedAt location)
        {
            inventoryService.Subtract(Currency.Gold, cost);
            inventoryService.Add(Currency.Lives, Math.Max(0, inventoryService.GetLivesLimit() - inventoryService.Get(Currency.Lives)));
            metrics.CurrencySpent(Currency.Gold, cost, inventoryService.Get(Currency.Gold), SubstractReason.PayToRefill, location);
        }
    }
}
