/*
 * Keeps the state of one streak-mode round: an ordered queue of questions, the current streak
 * against a fixed goal, and a history of recorded guesses. Guess scores an answer against the
 * current question and counts tries per question, so a DoubleGuess power-up can grant one retry. A
 * correct or incorrect outcome is recorded, advances to the next question and calls Pop on the
 * PowerUpsUsed. A retry changes only the try count. TimeUp records a timed-out guess without
 * advancing, and SkipQuestion advances without recording. Once the queue is empty, Guess and
 * TimeUp throw OperationNotAllowedWithoutQuestions.
 */
using System.Collections.Generic;
using System.Linq;
using Garvotor.Collections;
using Garvotor.Sylania.ClassicMode.Core.Domain;
using Garvotor.Sylania.PowerUps;
using Garvotor.Sylania.PowerUps.Core.Domain;
using Garvotor.Sylania.Shared.Core;
using Garvotor.Sylania.Shared.Core.Domain;
using Functional.Maybe;
using GuessOutcome = Garvotor.Sylania.Questions.Core.Domain.GuessOutcome;
using Question = Garvotor.Sylania.Shared.Core.Domain.Question;

namespace Garvotor.Sylania.StreaksMode.Core.Domain
{
    public class Game
    {
        private int questionTime;
        private readonly List<Question> roundQuestions;
        private readonly List<PlayerGuess> guessesHistory;
        private Maybe<Question> currentQuestion;
        /// <summary>
        /// Tries made per question id. It is reset to empty whenever a guess is recorded, so it
        /// only counts tries on the question still shown.
        /// </summary>
        private Map<long, int> guessesPerQuestion;

        /// <summary>
        /// Leaves every field at its default, so the lists are null. Only the public constructor
        /// sets up a playable round.
        /// </summary>
        protected Game() {}

        public Game(int goal, int streak, List<Question> questions)
        {
            Goal = goal;
            Streak = streak;
            // Copies the list, so removing answered questions never alters the caller's list. An
            // empty list gives a round with no current question.
            roundQuestions = new List<Question>(questions);
            currentQuestion = roundQuestions.FirstMaybe();
            guessesHistory = new List<PlayerGuess>();
            guessesPerQuestion = Map.Empty<long, int>();
        }

        public int Goal { get; private set; }
        public int Streak { get; private set; }

        public GuessResult Guess(AnswerOrdinal guessOrdinal, PowerUpsUsed powerUpsUsed)
        {
            if (currentQuestion.IsNothing()) throw new OperationNotAllowedWithoutQuestions();

            var question = currentQuestion.Value;
            // The outcome is computed before the try count is bumped, so GetOutcome sees only the
            // tries made before this one.
            var outcome = GetOutcome(question, guessOrdinal, powerUpsUsed.Get());
            var guessCount = GetGuessCountForQuestion(question.Id);
            // Example with DoubleGuess active and correct answer B: picking A at count 0 gives
            // AnotherGuess and count 1, and nothing else changes. Picking C next sees count 1,
            // gives Incorrect, and is recorded.
            guessesPerQuestion.Put(question.Id, guessCount + 1);
            if (HasToPersistTheGuess(outcome))
            {
                // isCorrect comes from the question itself, not from the outcome. It drives the
                // streak and the history entry.
                var isCorrect = question.IsCorrect(guessOrdinal);
                UpdateGameState(guessOrdinal, isCorrect, question, powerUpsUsed);
                ResetHelps(powerUpsUsed);
                // Clears the counts, so the next question starts at zero tries and can earn a
                // DoubleGuess retry again.
                guessesPerQuestion = Map.Empty<long, int>();
            }

            // The correct answer is returned for every outcome, a retry included.
            return new GuessResult(outcome, question.CorrectAnswer);
        }

        private static bool HasToPersistTheGuess(GuessOutcome outcome)
        {
            return outcome != GuessOutcome.AnotherGuess;
        }

        private GuessOutcome GetOutcome(Question question, AnswerOrdinal choosenOption, ICollection<PowerUp> powerUps)
        {
            if (question.CorrectAnswer == choosenOption)
                return GuessOutcome.Correct;

            // A wrong pick earns a retry only on the first try at this question, and only while
            // DoubleGuess is among the used power-ups.
            if (powerUps.Contains(PowerUp.DoubleGuess) && GetGuessCountForQuestion(question.Id) == 0)
                return GuessOutcome.AnotherGuess;

            return GuessOutcome.Incorrect;
        }

        private int GetGuessCountForQuestion(long questionId)
        {
            return guessesPerQuestion.Get(questionId).OrElse(0);
        }

        public virtual Maybe<Question> CurrentQuestion()
        {
            return currentQuestion;
        }

        public virtual IEnumerable<PlayerGuess> GuessesHistory()
        {
            // Returns the internal list itself, so callers see guesses added later.
            return guessesHistory;
        }

        public virtual void TimeUp(PowerUpsUsed powerUpsUsed)
        {
            if (currentQuestion.IsNothing()) throw new OperationNotAllowedWithoutQuestions();

            // Adds a timed-out entry but keeps the question, streak and try counts, so a later
            // Guess still answers the same question.
            guessesHistory.Add(PlayerGuess.TimeUp(currentQuestion.Value.Id));
            ResetHelps(powerUpsUsed);
        }

        private void UpdateGameState(AnswerOrdinal guessOrdinal, bool isCorrect, Question question,
            PowerUpsUsed powerUpsUsed)
        {
            if (isCorrect)
            {
                // The streak only grows here. An incorrect answer leaves it unchanged rather than
                // resetting it.
                Streak++;
            }

            guessesHistory.Add(PlayerGuess.Guess(question.Id, guessOrdinal, isCorrect));
            AdvanceToNextQuestion(powerUpsUsed);
        }

        private void AdvanceToNextQuestion(PowerUpsUsed powerUpsUsed)
        {
            AdvanceToNextQuestion();
            ResetHelps(powerUpsUsed);
        }

        private void AdvanceToNextQuestion()
        {
            // Drops the answered head. After the last question, currentQuestion becomes Nothing,
            // and calling this again on the empty list makes RemoveAt throw
            // ArgumentOutOfRangeException.
            roundQuestions.RemoveAt(0);
            currentQuestion = roundQuestions.FirstMaybe();
        }

        private void ResetHelps(PowerUpsUsed powerUpsUsed)
        {
            powerUpsUsed.Pop();
        }

        public virtual void SkipQuestion()
        {
            // Moves on with no history entry, no streak change and no power-up pop. With no
            // questions left it throws, as AdvanceToNextQuestion does.
            AdvanceToNextQuestion();
        }
    }
}
