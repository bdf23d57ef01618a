/*
 * Gives battle mode its lives check, the consumables taken from the shared repository, and the
 * subtraction of lives. Every life taken here is booked with the reason Lose, whatever situation
 * the caller is in.
 */
using System.Collections.Generic;
using Garvotor.Sylania.BattleMode.Shared;
using Garvotor.Sylania.Inventory.Core.Actions;
using Garvotor.Sylania.Inventory.Core.Domain;

namespace Garvotor.Sylania.Integration.BattleMode
{
    /// <summary>
    /// Lives and consumables for battles. A duel costs a life when it starts; friendly team duels
    /// are reported apart.
    /// </summary>
    public class BattleInventoryModuleGateway : BattleInventoryGateway
    {
        private readonly HasEnoughLives hasEnoughLives;
        private readonly ConsumablesRepository consumablesRepository;
        private readonly SubstractCurrency substractCurrency;

        public BattleInventoryModuleGateway(HasEnoughLives hasEnoughLives, ConsumablesRepository consumablesRepository,
            SubstractCurrency substractCurrency)
        {
            this.hasEnoughLives = hasEnoughLives;
            this.consumablesRepository = consumablesRepository;
            this.substractCurrency = substractCurrency;
        }

        public bool HasEnoughLives()
        {
            return hasEnoughLives.Execute();
        }

        /// <summary>
        /// Whatever the repository's Take returns is passed through unchanged, including the gold
        /// that the another chance adapter records there.
        /// </summary>
        public List<ConsumableUsed> TakeConsumables()
        {
            return consumablesRepository.Take();
        }

        public void SubstractLifes(int amount, bool isFriendlyTeamDuel)
        {
            // The flag changes only the location. SubstractLifes(1, true) books one life at
            // BattleFriendlyMode, and SubstractLifes(1, false) books it at BattleMode.
            substractCurrency.Execute(Currency.Lives, amount, SubstractReason.Lose,
                isFriendlyTeamDuel ? SubstractedAt.BattleFriendlyMode : SubstractedAt.BattleMode);
        }
    }
}
