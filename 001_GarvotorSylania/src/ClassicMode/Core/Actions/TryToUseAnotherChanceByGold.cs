/*
 * Pays for an another-chance in gold when the player can afford it. On success it logs a metric,
 * subtracts the gold, records the cost in the consumables repository, and counts one more use. It
 * returns whether the chance was granted.
 */
using Garvotor.Sylania.AnotherChance.Core.Domain;
using Garvotor.Sylania.Shared.Core;
using Garvotor.Sylania.Inventory.Core.Actions;
using Garvotor.Sylania.Inventory.Core.Domain;
using Garvotor.Sylania.Shared.Infrastructure;

namespace Garvotor.Sylania.ClassicMode.Core.Actions
{
    public class TryToUseAnotherChanceByGold
    {
        private readonly ConsumablesRepository consumablesRepository;
        private readonly HasEnoughCurrency hasEnoughCurrency;
        private readonly SubstractCurrency substractCurrency;
        private readonly AnotherChanceUsesRepository anotherChanceUsesRepository;
        private readonly Metrics metrics;

        protected TryToUseAnotherChanceByGold()
        {
        }

        public TryToUseAnotherChanceByGold(
            ConsumablesRepository consumablesRepository,
            HasEnoughCurrency hasEnoughCurrency,
            SubstractCurrency substractCurrency,
            AnotherChanceUsesRepository anotherChanceUsesRepository,
            Metrics metrics)
        {
            this.consumablesRepository = consumablesRepository;
            this.hasEnoughCurrency = hasEnoughCurrency;
            this.substractCurrency = substractCurrency;
            this.anotherChanceUsesRepository = anotherChanceUsesRepository;
            this.metrics = metrics;
        }

        public virtual bool Execute(int amountToPay)
        {
            // When gold is short, only the NotEnoughGold metric is sent. No currency, consumables
            // or use count change, and false is returned.
            if (!hasEnoughCurrency.Execute(Currency.Gold, amountToPay))
            {
                metrics.NotEnoughGold();
                return false;
            }

            // The count is read before Use is called, so the metric gets the number of earlier
            // uses. For example, if Get returns 2, then 2 is reported and Use follows.
            var numberOfUsesUpToNow = anotherChanceUsesRepository.Get();
            
            metrics.UseAnotherChance(numberOfUsesUpToNow, amountToPay, Metrics.Placement.ClassicGame);
            
            SubstractGold(amountToPay);
            
            anotherChanceUsesRepository.Use();
            
            return true;
        }
            
        private void SubstractGold(int amount)
        {
            // The subtraction is tagged with the AnotherChance reason and the ClassicMode
            // location. The same amount is then added under Gold to the consumables repository.
            substractCurrency.Execute(Currency.Gold, amount, SubstractReason.AnotherChance,
                SubstractedAt.ClassicMode);
            consumablesRepository.Add(Currency.Gold, amount);
        }
    }
}
