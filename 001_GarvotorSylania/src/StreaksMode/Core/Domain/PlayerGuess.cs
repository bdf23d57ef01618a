/*
 * Record of one player answer to a question, built through the TimeUp and Guess factories. A
 * timeout stores AnswerIndex -1. A guess stores the chosen ordinal's index and whether it was
 * correct.
 */
using Garvotor.Sylania.Shared.Core;

namespace Garvotor.Sylania.StreaksMode.Core.Domain
{
    public class PlayerGuess
    {
        private const int TimeUpIndex = -1;
        public long QuestionId { get; private set; }
        public int AnswerIndex { get; private set; }
        
        public bool AnotherChanceUsed { get; private set; }
        
        private bool IsCorrect { get; set; }
        
        protected PlayerGuess()
        {}

        private PlayerGuess(long questionId, int guess, bool isCorrect)
        {
            IsCorrect = isCorrect;
            QuestionId = questionId;
            AnswerIndex = guess;
        }

        public static PlayerGuess TimeUp(long questionId)
        {
            return new PlayerGuess(questionId,TimeUpIndex,false);
        }

        public static PlayerGuess Guess(long questionId, AnswerOrdinal guess, bool isCorrect)
        {
            return new PlayerGuess(questionId, guess.ToIndex(),isCorrect);
        }

        /// <summary>
        /// The only state that changes after creation; once set, nothing here clears it.
        /// </summary>
        public void UseAnotherChance()
        {
            AnotherChanceUsed = true;
        }
    }
}
