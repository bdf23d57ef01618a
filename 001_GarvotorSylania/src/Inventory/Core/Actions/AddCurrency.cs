using Garvotor.Sylania.Inventory.Core.Domain;
using Garvotor.Sylania.Shared.Core.Domain;
using Garvotor.Sylania.Shared.Infrastructure;

namespace Garvotor.Sylania.Inventory.Core.Actions
{
    /// <summary>
    /// Adds an amount of a currency to the inventory and reports it as earned, with the new balance
    /// and the concept it was earned for.
    /// </summary>
    public class AddCurrency
    {
        public enum Concept
        {
            [MetricsName("initial_stock")] InitialStock,
            [MetricsName("lucky_spin")] LuckySpin,
            [MetricsName("minishop")] Minishop,
            [MetricsName("out_of_lives_video_reward")] OutOfLivesVideoReward,
            [MetricsName("shop")] Shop,
            [MetricsName("missions")] Mission,
            [MetricsName("events")] Events
        }

        private readonly InventoryService inventoryService;
        private readonly Metrics metrics;

        protected AddCurrency()
        {
        }

        public AddCurrency(InventoryService inventoryService, Metrics metrics)
        {
            this.inventoryService = inventoryService;
            this.metrics = metrics;
        }

        public virtual void Execute(Currency currency, int amount, Concept concept)
        {
            inventoryService.Add(currency, amount);
            metrics.CurrencyEarned(currency, amount, inventoryService.Get(currency), concept);
        }
    }
}
