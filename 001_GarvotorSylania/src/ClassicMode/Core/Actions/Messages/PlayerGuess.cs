/*
 * Records one answer submitted in a classic game, built either from a picked answer index or, on
 * timeout, with a sentinel index. Equality looks only at the fields describing the answer itself,
 * and Serialize wraps the guess in its persistible form.
 */
using System.Linq;
using Garvotor.Sylania.ClassicMode.Core.Domain;
using Garvotor.Sylania.ClassicMode.Core.Infrastructure;
using Garvotor.Sylania.PowerUps.Core.Domain;
using Garvotor.Sylania.Questions.Core.Domain;
using Garvotor.Sylania.Shared.Core;
using Garvotor.Sylania.Shared.Core.Domain;
using Question = Garvotor.Sylania.Questions.Core.Domain.Question;

namespace Garvotor.Sylania.ClassicMode.Core.Actions.Messages
{
    public class PlayerGuess
    {
        /// <summary>
        /// Sentinel index that IsTimeUp compares against; a Guess made with index -1 cannot be told
        /// apart from TimeUp.
        /// </summary>
        private const int TimeUpIndex = -1;

        private PlayerGuess(long gameId, long questionId, Question question, Category category, int answerIndex, PowerUpsCollection powerUps, string stepType, bool anotherChance=false)
        {
            GameId = gameId;
            StepType = stepType;
            QuestionId = questionId;
            Category = category;
            AnswerIndex = answerIndex;
            PowerUps = powerUps;
            AnotherChance = anotherChance;
            Question = question;
        }

        public long GameId { get; private set; }
        public long QuestionId { get; private set; }
        public Question Question { get; private set; }
        public Category Category { get; private set; }
        public int AnswerIndex { get; private set; }
        public string StepType { get; private set; }
        public bool AnotherChance { get; private set; }
        public PowerUpsCollection PowerUps { get; private set; }

        public static PlayerGuess Guess(long gameId, long questionId, Question question, Category category, int answerIndex, PowerUpsCollection powerUps, string stepType, bool isAnotherChance = false)
        {   
            return new PlayerGuess(gameId, questionId, question, category, answerIndex, powerUps, stepType, isAnotherChance);
        }

        public static PlayerGuess TimeUp(long gameId, long questionId, Question question, Category category, PowerUpsCollection powerUps, string stepType, bool isAnotherChance = false)
        {
            return new PlayerGuess(gameId, questionId, question, category, TimeUpIndex, powerUps, stepType, isAnotherChance);
        }

        public bool IsTimeUp() { return AnswerIndex == TimeUpIndex; }

        /// <summary>
        /// GameId, Question and AnotherChance are left out, so guesses with the same question id,
        /// category, index, step type and power-ups are equal even across games. Power-ups are
        /// compared by order as well as content.
        /// </summary>
        protected bool Equals(PlayerGuess other)
        {
            return QuestionId == other.QuestionId && 
                   Category == other.Category && 
                   AnswerIndex == other.AnswerIndex && 
                   string.Equals(StepType, other.StepType) &&
                   PowerUps.GetPowerUps().SequenceEqual(other.PowerUps.GetPowerUps());
        }

        public override bool Equals(object obj)
        {
            if(ReferenceEquals(null, obj)) return false;
            if(ReferenceEquals(this, obj)) return true;
            // Requires an exact runtime type match, so an instance of a subclass never equals a
            // plain PlayerGuess.
            if(obj.GetType() != GetType()) return false;
            return Equals((PlayerGuess)obj);
        }

        /// <summary>
        /// Mixes question id, category, index, step type and power-ups by multiplying by 397 and
        /// xoring; unchecked lets the products wrap on overflow instead of throwing.
        /// </summary>
        public override int GetHashCode()
        {
            unchecked {
                var hashCode = QuestionId.GetHashCode();
                hashCode = (hashCode * 397) ^ (int)Category;
                hashCode = (hashCode * 397) ^ AnswerIndex;
                hashCode = (hashCode * 397) ^ (StepType != null ? StepType.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (PowerUps != null ? PowerUps.GetHashCode() : 0);
                return hashCode;
            }
        }

        /// <summary>
        /// Converts the stored index with ToAnswerOrdinal and compares; for a time-up guess the
        /// index is -1.
        /// </summary>
        public bool IsCorrect(AnswerOrdinal correctAnswer) {
            return AnswerIndex.ToAnswerOrdinal() == correctAnswer;
        }

        public PlayerGuessPersistible Serialize() {
            return new PlayerGuessPersistible(this);
        }

        public bool IsAnotherChance() {
            return AnotherChance;
        }
    }
}
