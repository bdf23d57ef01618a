/*
 * Lets the player spend gold on another chance in a classic game. Execute first checks the balance
 * and, when it is short, reports the failure to metrics and returns false without charging.
 * Otherwise it records the usage metric with the prior use count, removes the gold, adds that
 * amount to the consumables repository under Gold, and counts one more use.
 */
using System;
using Garvotor.Sylania.Inventory.Core;
using Garvotor.Sylania.Inventory.Core.Actions;
using Garvotor.Sylania.Inventory.Core.Domain;
using Garvotor.Sylania.Shared.Core;
using Garvotor.Sylania.Shared.Infrastructure;

namespace Garvotor.Sylania.ClassicMode.Core.Actions
{
    public class CannotResumeGame : Exception
    {
        public CannotResumeGame() : base("Cannot resume game")
        {
        }
    }
    
    public class TryToUseAnotherChance
    {
        private readonly ConsumablesRepository consumablesRepository;
        private readonly HasEnoughCurrency hasEnoughCurrency;
        private readonly SubstractCurrency substractCurrency;
        private readonly AnotherChanceUsesRepository anotherChanceUsesRepository;
        private readonly Metrics metrics;

        /// <summary>
        /// Leaves every dependency unset.
        /// </summary>
        protected TryToUseAnotherChance(){}

        public TryToUseAnotherChance(ConsumablesRepository consumablesRepository,
            HasEnoughCurrency hasEnoughCurrency, SubstractCurrency substractCurrency,
            AnotherChanceUsesRepository anotherChanceUsesRepository, Metrics metrics)
        {
            this.consumablesRepository = consumablesRepository;
            this.hasEnoughCurrency = hasEnoughCurrency;
            this.substractCurrency = substractCurrency;
            this.anotherChanceUsesRepository = anotherChanceUsesRepository;
            this.metrics = metrics;
        }

        /// <summary>
        /// Returns true only when the gold check passed and the charge and use count were applied.
        /// </summary>
        public virtual bool Execute(int amountToPay)
        {
            if (!hasEnoughCurrency.Execute(Currency.Gold, amountToPay))
            {
                metrics.NotEnoughGold();
                return false;
            }

            // Read before Use() below so the metric carries the count as it was before this use.
            var previousUsesCount = anotherChanceUsesRepository.Get();
            metrics.UseAnotherChance(previousUsesCount, amountToPay, Metrics.Placement.ClassicGame);

            SubstractGold(amountToPay);
            anotherChanceUsesRepository.Use();

            return true;
        }

        private void SubstractGold(int amount)
        {
            substractCurrency.Execute(Currency.Gold, amount, SubstractReason.AnotherChance, SubstractedAt.ClassicMode);
            // The same amount is recorded in the consumables repository right after it is
            // subtracted.
            consumablesRepository.Add(Currency.Gold, amount);
        }
    }
}
