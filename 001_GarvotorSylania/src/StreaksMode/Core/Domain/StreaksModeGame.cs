/*
 * Holds one streaks-mode run: a queue of questions consumed from the front, a streak counter
 * raised on each correct answer, and a history of recorded guesses. Guess scores the current
 * question and may grant a second attempt when the double-guess help is active. On any other
 * outcome it appends to the history, advances the queue and resets the power-up helps. TimeUp
 * records a timeout without advancing, and SkipQuestion advances without recording.
 */
using System.Collections.Generic;
using Garvotor.Collections;
using Garvotor.Sylania.Questions.Core.Domain;
using Garvotor.Sylania.Shared.Core;
using Functional.Maybe;
using static Garvotor.Collections.Map;
using static Functional.Maybe.MaybeEnumerable;
using static Functional.Maybe.MaybeReturns;

namespace Garvotor.Sylania.StreaksMode.Core.Domain
{
    public class StreaksModeGame
    {
        public int Goal { get; private set; }
        public int Streak { get; private set; }
        private readonly List<Question> roundQuestions;
        private readonly List<PlayerGuess> guessesHistory;
        private Maybe<Question> currentQuestion;

        /// <summary>
        /// Attempt counts keyed by question id. The map is replaced with an empty one after each
        /// recorded guess, and TimeUp and SkipQuestion leave it as it is.
        /// </summary>
        private Map<long, int> guessesPerQuestion;
        private int questionTime;

        protected StreaksModeGame()
        {
        }

        /// <summary>
        /// The questions are copied into a new list, so removals here never touch the caller's
        /// collection. The first question becomes current, or Nothing when the sequence is empty.
        /// </summary>
        public StreaksModeGame(int goal, int streak, IEnumerable<Question> questions)
        {
            Goal = goal;
            Streak = streak;
            roundQuestions = new List<Question>(questions);
            currentQuestion = roundQuestions.FirstMaybe();
            guessesHistory = new List<PlayerGuess>();
            guessesPerQuestion = Empty<long, int>();
        }

        public GuessResult Guess(AnswerOrdinal guessOrdinal, StreaksPowerUpsGateway streaksPowerUps, bool isUsingNewQuestionScreen)
        {
            // Both Guess and TimeUp need a current question, so once the queue is used up they
            // throw.
            if (currentQuestion.IsNothing()) throw new OperationNotAllowedWithoutQuestions();
            var question = currentQuestion.Value;
            var guessOutcome = GetOutcome(question, guessOrdinal, streaksPowerUps, isUsingNewQuestionScreen);
            // The count is raised before deciding whether to persist, so a retry leaves a count of
            // 1 and the next wrong guess on the same question becomes Incorrect.
            var guessesForQuestion = GetGuessCountForQuestion(question.Id) + 1;
            guessesPerQuestion.Put(question.Id, guessesForQuestion);
            // An AnotherGuess outcome keeps the same question and records nothing in the history or
            // streak.
            if (HasToPersistTheGuess(guessOutcome))
            {
                // The correctness stored in the history comes from question.IsCorrect, separately
                // from the equality test in GetOutcome.
                var isCorrect = question.IsCorrect(guessOrdinal);
                UpdateGameState(guessOrdinal, isCorrect, question, streaksPowerUps);                
                // Clearing the map here lets the next question start at a count of 0, so it can
                // earn a second attempt again.
                guessesPerQuestion = Empty<long, int>();
            }
            // The correct answer comes back with every outcome, AnotherGuess included.
            return new GuessResult(guessOutcome, question.CorrectAnswer);
        }

        private static bool HasToPersistTheGuess(GuessOutcome outcome)
        {
            return outcome != GuessOutcome.AnotherGuess;
        }

        private GuessOutcome GetOutcome(Question question, AnswerOrdinal chosenOption, StreaksPowerUpsGateway streaksPowerUps, bool isUsingNewQuestionScreen)
        {
            if (question.CorrectAnswer == chosenOption) return GuessOutcome.Correct;
            // A second attempt needs all three conditions: the old question screen, the
            // double-guess help reported as used, and no earlier attempt on this question. A
            // correct answer returns before this check, so it never becomes AnotherGuess.
            if (!isUsingNewQuestionScreen && streaksPowerUps.HasUsedDoubleGuess() && GetGuessCountForQuestion(question.Id) == 0)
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
            return guessesHistory;
        }

        public virtual void TimeUp(StreaksPowerUpsGateway streaksPowerUps)
        {
            if (currentQuestion.IsNothing()) throw new OperationNotAllowedWithoutQuestions();
            // Records a timeout but does not advance the queue or change Streak or the counts, so
            // the same question stays current until Guess or SkipQuestion moves on.
            guessesHistory.Add(PlayerGuess.TimeUp(currentQuestion.Value.Id));
            ResetHelps(streaksPowerUps);
        }

        private void UpdateGameState(AnswerOrdinal guessOrdinal, bool isCorrect, Question question, StreaksPowerUpsGateway streaksPowerUps)
        {
            if (isCorrect) Streak++;
            guessesHistory.Add(PlayerGuess.Guess(question.Id, guessOrdinal, isCorrect));
            // The history entry is added before advancing so it refers to the answered question,
            // and helps are reset last.
            AdvanceToNextQuestion();

            ResetHelps(streaksPowerUps);
        }

        private void AdvanceToNextQuestion()
        {
            // On an empty list RemoveAt(0) throws ArgumentOutOfRangeException. After the last
            // question, currentQuestion becomes Nothing.
            roundQuestions.RemoveAt(0);
            currentQuestion = roundQuestions.FirstMaybe();
        }

        private static void ResetHelps(StreaksPowerUpsGateway streaksPowerUps)
        {
            streaksPowerUps.ResetHelps();
        }

        /// <summary>
        /// Advances without recording anything or resetting helps. Unlike Guess it has no
        /// empty-queue check, so on an empty queue the throw comes from RemoveAt.
        /// </summary>
        public virtual void SkipQuestion()
        {
            AdvanceToNextQuestion();
        }
    }
}
