/*
 * Runs bingo's three power-ups through the game's shared power-up actions. GameMode.BINGO is
 * passed on every call, so each use is made in the bingo mode, and the results come back
 * unchanged.
 */
using Garvotor.Sylania.Bingo.Core;
using Garvotor.Sylania.PowerUps;
using Garvotor.Sylania.PowerUps.Actions;
using Garvotor.Sylania.Shared.Core;
using Garvotor.Sylania.Shared.Core.Domain;
using Functional.Maybe;

namespace Garvotor.Sylania.Integration.Bingo
{
    /// <summary>
    /// Bingo's power-ups are the game's, spent in the bingo mode.
    /// </summary>
    public class BingoPowerUpsAdapter : BingoPowerUpsGateway
    {
        private readonly BombPowerUp bombPowerUp;
        private readonly DoubleGuessPowerUp doubleGuessPowerUp;
        private readonly SkipQuestionPowerUp skipPowerUp;

        public BingoPowerUpsAdapter(BombPowerUp bombPowerUp, DoubleGuessPowerUp doubleGuessPowerUp,
            SkipQuestionPowerUp skipPowerUp)
        {
            this.bombPowerUp = bombPowerUp;
            this.doubleGuessPowerUp = doubleGuessPowerUp;
            this.skipPowerUp = skipPowerUp;
        }

        /// <summary>
        /// The correct answer is passed so the bomb can tell it apart from the other answers. An
        /// empty Maybe comes back whenever the shared action yields none.
        /// </summary>
        public Maybe<BombedAnswers> UseBomb(AnswerOrdinal correctAnswer, Category category)
        {
            return bombPowerUp.Execute(correctAnswer, category, GameMode.BINGO);
        }

        /// <summary>
        /// This method and UseSkip both return the shared action's bool unchanged.
        /// </summary>
        public bool UseDoubleGuess(Category category)
        {
            return doubleGuessPowerUp.Execute(category, GameMode.BINGO);
        }

        public bool UseSkip(Category category)
        {
            return skipPowerUp.Execute(category, GameMode.BINGO);
        }
    }
}
