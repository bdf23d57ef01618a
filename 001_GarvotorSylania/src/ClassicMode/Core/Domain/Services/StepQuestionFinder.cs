/*
 * Resolves which question a player's guess answers in the current step. A normal step offers one
 * question group; a crown step offers one group per category, and the guess's category selects it.
 * The chosen group's question is then matched against the guess.
 */
using Garvotor.Sylania.ClassicMode.Core.Actions.Messages;
using Garvotor.Sylania.Questions.Core.Domain;

namespace Garvotor.Sylania.ClassicMode.Core.Domain.Services
{
    public class StepQuestionFinder
    {
        public virtual Question FindQuestionOrDefault(Step currentStep, PlayerGuess playerGuess)
        {
            Question foundQuestion = null;

            // Step runs only the callback for its own kind, so exactly one lambda assigns the
            // result. On a crown step, a category missing from the dictionary makes the indexer
            // throw.
            currentStep.IfNormal(step => foundQuestion = GetQuestion(step, playerGuess))
                       .IfCrown(step => foundQuestion = GetQuestion(step[playerGuess.Category], playerGuess));

            return foundQuestion;
        }
        
        private Question GetQuestion(QuestionGroup step, PlayerGuess playerGuess)
        {
            Question foundQuestion = step.DefaultQuestion;

            // The checks run in order: power-up id, then second-chance id, then the guess's
            // another-chance flag, and otherwise the default question. The first match wins.
            if (step.PowerUpQuestion.Id == playerGuess.QuestionId)
            {
                foundQuestion = step.PowerUpQuestion;
            }
            else if (IsSecondChanceQuestion(step, playerGuess.QuestionId))
            {
                foundQuestion = step.SecondChanceQuestion.Value;
            }
            else if (IsAnotherChanceQuestion(playerGuess))
            {
                foundQuestion = playerGuess.Question;
            }

            return foundQuestion;
        }

        private bool IsAnotherChanceQuestion(PlayerGuess playerGuess)
        {
            return playerGuess.IsAnotherChance();
        }

        private static bool IsSecondChanceQuestion(QuestionGroup step, long questionId)
        {
            return step.SecondChanceQuestion.HasValue && step.SecondChanceQuestion.Value.Id == questionId;
        }
    }
}
