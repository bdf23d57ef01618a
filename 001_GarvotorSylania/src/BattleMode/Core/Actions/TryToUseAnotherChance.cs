/*
 * Pays gold for another chance in a battle. It reports true only after the currency check passes,
 * the gold is subtracted and the gateway records the use. The match mode decides which metric
 * placement and subtraction context are used, with friendly team duels kept apart from every other
 * mode.
 */
using Garvotor.Sylania.BattleMode.Core.Domain;
using Garvotor.Sylania.BattleMode.Shared;
using Garvotor.Sylania.Inventory.Core.Actions;
using Garvotor.Sylania.Inventory.Core.Domain;
using Garvotor.Sylania.Shared.Infrastructure;

namespace Garvotor.Sylania.BattleMode.Core.Actions {
    public class TryToUseAnotherChance {
        private readonly ConsumablesRepository consumablesRepository;
        private readonly HasEnoughCurrency hasEnoughCurrency;
        private readonly SubstractCurrency substractCurrency;
        private readonly BattleAnotherChanceGateway anotherChanceGateway;
        private readonly Metrics metrics;

        protected TryToUseAnotherChance() {
        }

        public TryToUseAnotherChance(ConsumablesRepository consumablesRepository, HasEnoughCurrency hasEnoughCurrency, SubstractCurrency substractCurrency, BattleAnotherChanceGateway anotherChanceGateway, Metrics metrics) {
            this.consumablesRepository = consumablesRepository;
            this.hasEnoughCurrency = hasEnoughCurrency;
            this.substractCurrency = substractCurrency;
            this.anotherChanceGateway = anotherChanceGateway;
            this.metrics = metrics;
        }

        public virtual bool Execute(int amountToPay, BattleMatchMode battleMatchMode) {
            // When gold is short, only the metric is sent, and no currency, repository or gateway
            // state changes.
            if (!hasEnoughCurrency.Execute(Currency.Gold, amountToPay)) {
                metrics.NotEnoughGold();
                return false;
            }

            // The amount is read before Use, so the metric records the count from before this use.
            var anotherChanceAmount = anotherChanceGateway.Get();
            var placement = this.GetPlacementByBattleMode(battleMatchMode);

            metrics.UseAnotherChance(anotherChanceAmount, amountToPay, placement);
            this.SubstractGold(amountToPay, battleMatchMode);
            anotherChanceGateway.Use();

            return true;
        }

        private void SubstractGold(int amount, BattleMatchMode battleMatchMode) {
            var substractedAt = battleMatchMode == BattleMatchMode.FRIENDLY_TEAM_DUEL ? SubstractedAt.BattleFriendlyMode : SubstractedAt.BattleMode;

            substractCurrency.Execute(Currency.Gold, amount, SubstractReason.AnotherChance, substractedAt);
            // The same amount is also added to the consumables repository under gold, after the
            // subtraction.
            consumablesRepository.Add(Currency.Gold, amount);
        }

        /// <summary>
        /// Any mode other than a friendly team duel maps to the general battle placement.
        /// </summary>
        private Metrics.Placement GetPlacementByBattleMode(BattleMatchMode battleMatchMode) {
            if (battleMatchMode == BattleMatchMode.FRIENDLY_TEAM_DUEL) {
                return Metrics.Placement.BattleFriendlyMode;
            } else {
                return Metrics.Placement.BattleMode;
            }
        }
    }
}
