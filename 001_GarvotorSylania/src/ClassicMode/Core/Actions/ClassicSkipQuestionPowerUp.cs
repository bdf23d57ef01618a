/*
 * Asks the shared skip power-up whether it applies to the current classic question and, if so,
 * returns the group's replacement question.
 */
using Garvotor.Sylania.ClassicMode.Core.Actions.Messages;
using Garvotor.Sylania.PowerUps.Actions;
using Garvotor.Sylania.Questions.Core.Domain;
using Garvotor.Sylania.Shared.Core;
using Functional.Maybe;

namespace Garvotor.Sylania.ClassicMode.Core.Actions
{
    public class ClassicSkipQuestionPowerUp
    {
        private readonly SkipQuestionPowerUp skipQuestionPowerUp;

        protected ClassicSkipQuestionPowerUp()
        {
        }

        public ClassicSkipQuestionPowerUp(SkipQuestionPowerUp skipQuestionPowerUp)
        {
            this.skipQuestionPowerUp = skipQuestionPowerUp;
        }

        public virtual Maybe<Question> Execute(QuestionGroup questionGroup, string stepType)
        {
            // The shared power-up judges the default question's category, GameMode.CLASSIC and the
            // given step type. A false result returns Maybe Nothing without reading
            // PowerUpQuestion.
            bool usePowerUp = skipQuestionPowerUp.Execute(questionGroup.DefaultQuestion.Category,
                GameMode.CLASSIC,
                stepType);
            return usePowerUp ? questionGroup.PowerUpQuestion.ToMaybe() : Maybe<Question>.Nothing;
        }
    }
}
