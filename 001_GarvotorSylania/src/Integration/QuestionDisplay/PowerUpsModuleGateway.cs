/*
 * Gives the question screen what it needs about power-ups, and each call goes to one collaborator.
 * Prices come from PowerUpService, stock and passes from the inventory, the lock from
 * IsPowerUpLocked, and each use from that power-up's own action. The class keeps no state beyond
 * the injected collaborators, so its methods may be called in any order.
 */
using Functional.Maybe;
using Garvotor.Sylania.Integration.PowerUps;
using Garvotor.Sylania.Inventory.Core.Domain;
using Garvotor.Sylania.PowerUps;
using Garvotor.Sylania.PowerUps.Actions;
using Garvotor.Sylania.PowerUps.Payment;
using Garvotor.Sylania.QuestionDisplay.Shared;
using Garvotor.Sylania.Shared.Core;
using Garvotor.Sylania.Shared.Core.Domain;

namespace Garvotor.Sylania.Integration.QuestionDisplay
{
    /// <summary>
    /// The question screen's power-ups: their price, stock, pass and lock, and using each one
    /// through the power-up actions.
    /// </summary>
    public class PowerUpsModuleGateway : PowerUpsGateway
    {
        private readonly InventoryService inventoryService;
        private readonly PowerUpService powerUpService;
        private readonly BombPowerUp bombPowerUp;
        private readonly DoubleGuessPowerUp doubleGuessPowerUp;
        private readonly ExtraTimePowerUp extraTimePowerUp;
        private readonly SkipQuestionPowerUp skipPowerUp;
        private readonly IsPowerUpLocked isPowerUpLocked;

        public PowerUpsModuleGateway(InventoryService inventoryService, PowerUpService powerUpService,
            BombPowerUp bombPowerUp, DoubleGuessPowerUp doubleGuessPowerUp, ExtraTimePowerUp extraTimePowerUp,
            SkipQuestionPowerUp skipPowerUp, IsPowerUpLocked isPowerUpLocked)
        {
            this.inventoryService = inventoryService;
            this.powerUpService = powerUpService;
            this.bombPowerUp = bombPowerUp;
            this.doubleGuessPowerUp = doubleGuessPowerUp;
            this.extraTimePowerUp = extraTimePowerUp;
            this.skipPowerUp = skipPowerUp;
            this.isPowerUpLocked = isPowerUpLocked;
        }

        public int GetGoldCost(PowerUp powerUp)
        {
            // The cost is always requested in Gold.
            return powerUpService.GetCost(powerUp, Currency.Gold);
        }

        public CurrencyPowerUp GetCurrency(PowerUp powerUp)
        {
            // The power-up is mapped to the inventory currency that counts it, because stock and
            // passes are looked up by currency while the lock is checked by power-up.
            var currency = CurrencyMapper.Map(powerUp);
            return new CurrencyPowerUp(inventoryService.Get(currency), isPowerUpLocked.IsLocked(powerUp),
                inventoryService.HasAvailablePass(currency));
        }

        public Maybe<BombedAnswers> TryToUseBomb(AnswerOrdinal correctAnswer, Category category, GameMode gameMode,
            string stepType = null)
        {
            // The correct answer, category, mode and step type go to the bomb action as they are,
            // and its Maybe result is returned unchanged.
            return bombPowerUp.Execute(correctAnswer, category, gameMode, stepType);
        }

        public bool TryToUseDoubleGuess(Category category, GameMode gameMode, string stepType = null)
        {
            // stepType defaults to null and is forwarded as is, and the bool is the action's own
            // result; the same holds for extra time and skip.
            return doubleGuessPowerUp.Execute(category, gameMode, stepType);
        }

        public bool TryToUseExtraTime(Category category, GameMode gameMode, string stepType = null)
        {
            return extraTimePowerUp.Execute(category, gameMode, stepType);
        }

        public bool TryToUseSkip(Category category, GameMode gameMode, string stepType = null)
        {
            return skipPowerUp.Execute(category, gameMode, stepType);
        }
    }
}
