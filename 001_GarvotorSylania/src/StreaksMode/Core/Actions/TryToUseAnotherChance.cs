/*
 * Pays gold for another chance in a streak. The order matters: the metric is sent with the use
 * count read before Use increments it, so it reports the uses made before this one. Gold is then
 * subtracted and the amount is added to the consumables repository. Finally the game's most recent
 * guess is marked.
 */
using System.Linq;
using Garvotor.Sylania.Inventory.Core;
using Garvotor.Sylania.Inventory.Core.Actions;
using Garvotor.Sylania.Inventory.Core.Domain;
using Garvotor.Sylania.Shared.Core;
using Garvotor.Sylania.Shared.Infrastructure;

namespace Garvotor.Sylania.StreaksMode.Core.Actions
{
    /// <summary>
    /// Pays a streak's another chance in gold. Returns false without charging when gold is short;
    /// otherwise reports the use with the stage and streak, charges, counts the use and marks the
    /// game's last guess as given another chance.
    /// </summary>
    public class TryToUseAnotherChance
    {
        private readonly StreaksGameRepository gameRepository;
        private readonly ConsumablesRepository consumablesRepository;
        private readonly HasEnoughCurrency hasEnoughCurrency;
        private readonly SubstractCurrency substractCurrency;
        private readonly AnotherChanceUsesRepository anotherChanceUsesRepository;
        private readonly Metrics metrics;

        public TryToUseAnotherChance(StreaksGameRepository gameRepository, ConsumablesRepository consumablesRepository,
            HasEnoughCurrency hasEnoughCurrency, SubstractCurrency substractCurrency,
            AnotherChanceUsesRepository anotherChanceUsesRepository, Metrics metrics)
        {
            this.gameRepository = gameRepository;
            this.consumablesRepository = consumablesRepository;
            this.hasEnoughCurrency = hasEnoughCurrency;
            this.substractCurrency = substractCurrency;
            this.anotherChanceUsesRepository = anotherChanceUsesRepository;
            this.metrics = metrics;
        }

        /// <summary>
        /// Virtual so that a subclass can replace it. When gold is short, only the NotEnoughGold
        /// metric is sent and no repository or game state changes.
        /// </summary>
        public virtual bool Execute(int stage, int streak, int amountToPay)
        {
            if (!hasEnoughCurrency.Execute(Currency.Gold, amountToPay))
            {
                metrics.NotEnoughGold();
                return false;
            }

            metrics.UseAnotherChanceFromStreaksMode(anotherChanceUsesRepository.Get(), amountToPay, stage, streak);
            substractCurrency.Execute(Currency.Gold, amountToPay, SubstractReason.AnotherChance, SubstractedAt.StreaksMode);
            consumablesRepository.Add(Currency.Gold, amountToPay);
            anotherChanceUsesRepository.Use();
            // Last throws if the game has no guesses yet, after the gold has already been taken.
            gameRepository.Get().GuessesHistory().Last().UseAnotherChance();
            return true;
        }
    }
}
