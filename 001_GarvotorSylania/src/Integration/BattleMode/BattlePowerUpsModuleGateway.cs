/*
 * Spends battle power-ups through the power-ups module and tags every call with the battle game
 * mode. It reports the power-ups already used by mapping the values in the shared record to the
 * battle module's own enum. Reading the list and clearing it are separate calls on that record:
 * Get reads it and Pop clears it.
 */
using System.Collections.Generic;
using System.Linq;
using Garvotor.Sylania.BattleMode.Core.Domain;
using Garvotor.Sylania.BattleMode.Shared;
using Garvotor.Sylania.PowerUps;
using Garvotor.Sylania.PowerUps.Actions;
using Garvotor.Sylania.PowerUps.Core.Domain;
using Garvotor.Sylania.Shared.Core;
using Garvotor.Sylania.Shared.Core.Domain;
using Functional.Maybe;

namespace Garvotor.Sylania.Integration.BattleMode
{
    /// <summary>
    /// Power-ups used in battle questions, spent through the power-ups module in battle game mode.
    /// The used ones are read from the shared record of power-ups used.
    /// </summary>
    public class BattlePowerUpsModuleGateway : BattlePowerUpsGateway
    {
        private readonly BombPowerUp bombPowerUp;
        private readonly SkipQuestionPowerUp skipQuestionPowerUp;
        private readonly DoubleGuessPowerUp doubleGuessPowerUp;
        private readonly PowerUpsUsed powerUpsUsed;

        public BattlePowerUpsModuleGateway(BombPowerUp bombPowerUp, SkipQuestionPowerUp skipQuestionPowerUp,
            DoubleGuessPowerUp doubleGuessPowerUp, PowerUpsUsed powerUpsUsed)
        {
            this.bombPowerUp = bombPowerUp;
            this.skipQuestionPowerUp = skipQuestionPowerUp;
            this.doubleGuessPowerUp = doubleGuessPowerUp;
            this.powerUpsUsed = powerUpsUsed;
        }

        public Maybe<BombedAnswers> UseBomb(AnswerOrdinal correctAnswer, Category category)
        {
            // Returns the module's Maybe unchanged, so battle code gets no bombed answers when it
            // is empty.
            return bombPowerUp.Execute(correctAnswer, category, GameMode.BATTLE);
        }

        /// <summary>
        /// The bool from the power-up action is returned as it is.
        /// </summary>
        public bool UseSkipQuestion(Category category)
        {
            return skipQuestionPowerUp.Execute(category, GameMode.BATTLE);
        }

        public bool UseDoubleGuess(Category category)
        {
            return doubleGuessPowerUp.Execute(category, GameMode.BATTLE);
        }

        public List<BattlePowerUp> GetUsedPowerUps()
        {
            return powerUpsUsed.Get().Select(ToBattlePowerUp).ToList();
        }

        public void ClearUsedPowerUps()
        {
            // The value that Pop returns is thrown away.
            powerUpsUsed.Pop();
        }

        /// <summary>
        /// Bomb, DoubleGuess and Skip map to the battle values of the same names. Every other
        /// PowerUp value falls to the default and becomes ExtraTime, so a value added to PowerUp
        /// later would be reported as ExtraTime until a case is added for it.
        /// </summary>
        private static BattlePowerUp ToBattlePowerUp(PowerUp powerUp)
        {
            switch (powerUp)
            {
                case PowerUp.Bomb:
                    return BattlePowerUp.Bomb;
                case PowerUp.DoubleGuess:
                    return BattlePowerUp.DoubleGuess;
                case PowerUp.Skip:
                    return BattlePowerUp.Skip;
                default:
                    return BattlePowerUp.ExtraTime;
            }
        }
    }
}
