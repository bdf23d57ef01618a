/*
 * Tests the streaks Guess action against a StreaksGameRepository holding a game of two questions.
 * The power-up gateway's double guess flag is set per test, and the feature gateway picks the old
 * or the new question screen. Both questions mark the second answer right, so Second is a right
 * answer and First or Third a wrong one. After guessing, each test reads the streak and the
 * current question back from the repository.
 */
using System.Collections.Generic;
using Garvotor.Sylania.PowerUps;
using Garvotor.Sylania.Questions.Core.Domain;
using Garvotor.Sylania.Shared.Core;
using Garvotor.Sylania.Shared.Core.Domain;
using Garvotor.Sylania.StreaksMode.Core;
using Garvotor.Sylania.StreaksMode.Core.Actions;
using Garvotor.Sylania.StreaksMode.Core.Domain;
using Garvotor.Sylania.StreaksMode.Shared;
using Functional.Maybe;
using Xunit;
using Question = Garvotor.Sylania.Questions.Core.Domain.Question;
using QuestionType = Garvotor.Sylania.Questions.Core.Domain.QuestionType;

namespace Tests.Battle
{
    /// <summary>
    /// Playing a streak: a right answer adds to the streak and moves on; with double guess on the
    /// old question screen, the first miss of a question may be retried and only the second counts.
    /// </summary>
    public class StreaksPlayTests
    {
        [Fact]
        public void RightAnswerAddsToTheStreakAndMovesToTheNextQuestion()
        {
            var games = Games();
            // The new question screen with double guess not used: one right answer should raise
            // the streak from 0 to 1 and move to question 2.
            var guess = new Guess(games, new PowerUps(doubleGuessUsed: false), new QuestionScreen(isNew: true));

            Assert.True(guess.Execute(AnswerOrdinal.Second).IsCorrect);

            Assert.Equal(1, games.Get().Streak);
            Assert.Equal(2, games.Get().CurrentQuestion().Value.Id);
        }

        [Fact]
        public void WithDoubleGuessOnTheOldScreenTheFirstMissIsRetriedAndTheSecondCounts()
        {
            // Double guess reported as used, on the old screen. The first miss, First, gives
            // IsAnotherGuess and stays on question 1. The second miss, Third, gives IsIncorrect,
            // leaves the streak at 0 and moves to question 2.
            var powerUps = new PowerUps(doubleGuessUsed: true);
            var games = Games();
            var guess = new Guess(games, powerUps, new QuestionScreen(isNew: false));

            Assert.True(guess.Execute(AnswerOrdinal.First).IsAnotherGuess);
            Assert.Equal(1, games.Get().CurrentQuestion().Value.Id);
            Assert.True(guess.Execute(AnswerOrdinal.Third).IsIncorrect);

            Assert.Equal(0, games.Get().Streak);
            Assert.Equal(2, games.Get().CurrentQuestion().Value.Id);
        }

        private static StreaksGameRepository Games()
        {
            var games = new StreaksGameRepository();
            // Guess reads and updates the game through this repository, so the asserts see its
            // changes.
            games.Put(new StreaksModeGame(3, 0, new List<Question> { Text(1), Text(2) }));
            return games;
        }

        private static Question Text(long id)
        {
            return new Question(id, "?", new List<string> { "a", "b", "c", "d" }, AnswerOrdinal.Second,
                Category.Science, QuestionType.Normal, new Dictionary<string, string>());
        }

        private class PowerUps : StreaksPowerUpsGateway
        {
            private readonly bool doubleGuessUsed;

            public PowerUps(bool doubleGuessUsed)
            {
                this.doubleGuessUsed = doubleGuessUsed;
            }

            public bool HasUsedDoubleGuess() => doubleGuessUsed;
            public void ResetHelps() { }
            public Maybe<BombedAnswers> UseBomb(Question question) => Maybe<BombedAnswers>.Nothing;
            /// <summary>
            /// Every power-up use succeeds, and UseBomb returns no bombed answers.
            /// </summary>
            public bool UseDoubleGuess(Category category) => true;
            public bool UseSkip(Category category) => true;
        }

        private class QuestionScreen : StreaksFeatureCheckerGateway
        {
            private readonly bool isNew;

            public QuestionScreen(bool isNew)
            {
                this.isNew = isNew;
            }

            public bool IsNewQuestionScreenEnabled() => isNew;
        }
    }
}
