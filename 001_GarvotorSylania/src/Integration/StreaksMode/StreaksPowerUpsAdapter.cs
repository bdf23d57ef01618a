/*
 * Connects streaks questions to the power-ups module. Each Use call runs the matching power-up
 * action tagged with the streaks game mode and returns what that action returns, so success or the
 * bombed answers come from the module. The record of power-ups used answers whether a double guess
 * was taken, and it is cleared between questions.
 */
using Garvotor.Sylania.PowerUps;
using Garvotor.Sylania.PowerUps.Actions;
using Garvotor.Sylania.PowerUps.Core.Domain;
using Garvotor.Sylania.Shared.Core;
using Garvotor.Sylania.Shared.Core.Domain;
using Garvotor.Sylania.StreaksMode.Core.Domain;
using Functional.Maybe;
using Question = Garvotor.Sylania.Questions.Core.Domain.Question;

namespace Garvotor.Sylania.Integration.StreaksMode
{
    /// <summary>
    /// Power-ups in streaks questions, spent through the power-ups module in streaks game mode;
    /// the helps used in a question are read from and cleared in the record of power-ups used.
    /// </summary>
    public class StreaksPowerUpsAdapter : StreaksPowerUpsGateway
    {
        private readonly PowerUpsUsed powerUpsUsed;
        private readonly BombPowerUp bombPowerUp;
        private readonly DoubleGuessPowerUp doubleGuessPowerUp;
        private readonly SkipQuestionPowerUp skipQuestionPowerUp;

        public StreaksPowerUpsAdapter(PowerUpsUsed powerUpsUsed, BombPowerUp bombPowerUp,
            DoubleGuessPowerUp doubleGuessPowerUp, SkipQuestionPowerUp skipQuestionPowerUp)
        {
            this.powerUpsUsed = powerUpsUsed;
            this.bombPowerUp = bombPowerUp;
            this.doubleGuessPowerUp = doubleGuessPowerUp;
            this.skipQuestionPowerUp = skipQuestionPowerUp;
        }

        public bool HasUsedDoubleGuess()
        {
            // Reads the current record without clearing it; ResetHelps is what clears it.
            return powerUpsUsed.Get().Contains(PowerUp.DoubleGuess);
        }

        public void ResetHelps()
        {
            // Pop clears the record that HasUsedDoubleGuess reads, so calling it between questions
            // keeps one question's double guess from counting in the next.
            powerUpsUsed.Pop();
        }

        public Maybe<BombedAnswers> UseBomb(Question question)
        {
            return bombPowerUp.Execute(question.CorrectAnswer, question.Category, GameMode.STREAKS);
        }

        public bool UseDoubleGuess(Category category)
        {
            return doubleGuessPowerUp.Execute(category, GameMode.STREAKS);
        }

        public bool UseSkip(Category category)
        {
            return skipQuestionPowerUp.Execute(category, GameMode.STREAKS);
        }
    }
}
