/*
 * Checks resuming a classic-mode turn that was left after at least one answer. Each test starts a
 * turn for game 7 with StartStep, then builds ResumeGameIfPending over a new
 * UnityPendingGameRepository. That repository sees the pending turn only through what the first
 * one stored in the prefs folder, which the constructor points at a new temporary directory. The
 * test's GameServer records which game ids are fetched and hands back one fixed game. Dispose
 * clears the variable and deletes the folder so stored turns cannot carry over into another test.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Functional.Maybe;
using Garvotor.Sylania.ClassicMode.Core;
using Garvotor.Sylania.ClassicMode.Core.Actions;
using Garvotor.Sylania.ClassicMode.Core.Actions.Messages;
using Garvotor.Sylania.ClassicMode.Core.Domain;
using Garvotor.Sylania.ClassicMode.Core.Domain.Services;
using Garvotor.Sylania.ClassicMode.Core.Infrastructure;
using Garvotor.Sylania.ClassicMode.Shared;
using Garvotor.Sylania.Inventory.Core.Domain;
using Garvotor.Sylania.PowerUps.Core.Domain;
using Garvotor.Sylania.Questions.Core.Domain;
using Garvotor.Sylania.Shared.Core;
using Garvotor.Sylania.Shared.Core.Domain;
using UniRx;
using UnityEngine;
using Xunit;
using Question = Garvotor.Sylania.Questions.Core.Domain.Question;
using QuestionType = Garvotor.Sylania.Questions.Core.Domain.QuestionType;

namespace Tests.ClassicMode
{
    public class ResumeGameTests : IDisposable
    {
        /// <summary>
        /// A new GUID per test instance gives each test its own prefs directory; xUnit creates one
        /// instance per test, so the two facts share nothing stored.
        /// </summary>
        private readonly string folder = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid().ToString("N"));
        private readonly GameServer server = new GameServer();
        /// <summary>
        /// Passed to ResumeGameIfPending as its error subject; the tests do not subscribe to it, so
        /// they judge outcomes only through emitted games and the server's records.
        /// </summary>
        private readonly Subject<Exception> errors = new Subject<Exception>();

        public ResumeGameTests()
        {
            // Must run before any repository reads or writes, so every UnityPendingGameRepository
            // in the test uses this instance's folder.
            Environment.SetEnvironmentVariable(PlayerPrefs.FolderVariable, folder);
            FrameLoop.Reset();
        }

        [Fact]
        public void ATurnLeftHalfwayIsFetchedAgainAndKeepsItsAnsweredQuestion()
        {
            var repository = new UnityPendingGameRepository();
            new StartStep(repository, new PowerUpsUsed()).Execute(7);
            var question = new Question(11, "Capital of France?", new List<string> { "Lyon", "Paris", "Nice", "Lille" },
                AnswerOrdinal.Second, Category.Geography, QuestionType.Normal, new Dictionary<string, string>());
            // Records one answered question, which makes the started step a turn left halfway; the
            // second test shows that a started step with no guess does not count.
            repository.AddPlayerGuess(PlayerGuess.Guess(7, 11, question, Category.Geography, 1, new PowerUpsCollection(), "NORMAL"));

            var resumed = new List<GameInMyTurn>();
            // The server answers with Observable.Return, which emits synchronously, so the list is
            // filled by the time Subscribe returns and the asserts can follow directly.
            NewResume().Execute().Subscribe(resumed.Add);

            Assert.Equal(new[] { 7L }, server.RequestedGames);
            Assert.Same(server.Game, Assert.Single(resumed));
            // A third repository reading storage shows that resuming kept the stored guess, with
            // its question id and correct answer, rather than clearing it.
            var guess = Assert.Single(new UnityPendingGameRepository().Find().Value.Guesses);
            Assert.Equal(11, guess.Question.Id);
            Assert.Equal(AnswerOrdinal.Second, guess.Question.CorrectAnswer);
            // The stored guess still judges its own correct answer right, so the question's answer
            // survived being stored and read back.
            Assert.True(guess.IsCorrect(guess.Question.CorrectAnswer));
        }

        [Fact]
        public void WithNoTurnLeftHalfwayNoGameIsFetched()
        {
            new StartStep(new UnityPendingGameRepository(), new PowerUpsUsed()).Execute(7);

            var completed = false;
            // Completion with no fetch shows that the resume ends at once when the pending step
            // holds no guesses.
            NewResume().Execute().Subscribe(_ => { }, () => completed = true);

            Assert.True(completed);
            Assert.Empty(server.RequestedGames);
        }

        private ResumeGameIfPending NewResume()
        {
            // Builds its own repository instance on each call, so it sees only what was persisted,
            // not the in-memory state of the repository the test wrote through.
            return new ResumeGameIfPending(new UnityPendingGameRepository(), server, new StepQuestionFinder(), errors,
                new ImageQuestions());
        }

        public void Dispose()
        {
            Environment.SetEnvironmentVariable(PlayerPrefs.FolderVariable, null);
            // Directory.Delete throws on a missing directory, hence the check; the folder exists
            // only if something was written to it.
            if (Directory.Exists(folder))
            {
                Directory.Delete(folder, true);
            }
        }

        private class GameServer : ClassicModeGateway
        {
            public readonly List<long> RequestedGames = new List<long>();
            /// <summary>
            /// One shared instance, so Assert.Same can prove the resumed game is the server's
            /// object passed straight through.
            /// </summary>
            public readonly GameInMyTurn Game = GameInMyTurn.Playable(
                new GameState(7, new OpponentDetails(), new List<Category>(), new List<Category>(), 3, 2, "en"), null);

            public UniRx.IObservable<GameInMyTurn> GetGameInMyTurn(long gameId, bool allowMedia)
            {
                RequestedGames.Add(gameId);
                return Observable.Return(Game);
            }

            /// <summary>
            /// Every member the tests do not expect to be called throws, so an unexpected server
            /// call fails the test.
            /// </summary>
            public UniRx.IObservable<GameInMyTurn> CreateGame(string language, bool allowMedia) { throw new NotSupportedException(); }
            public UniRx.IObservable<GameInMyTurn> CreateGameAgainstOpponent(string language, long opponentId, bool allowMedia) { throw new NotSupportedException(); }
            public UniRx.IObservable<GameSummary> ResignGame(long gameId) { throw new NotSupportedException(); }
            public UniRx.IObservable<Unit> ResignTurn(long gameId, bool allowMedia) { throw new NotSupportedException(); }
            public UniRx.IObservable<List<GameSummary>> FindGameSummariesWithQuestions() { throw new NotSupportedException(); }
            public UniRx.IObservable<List<GameSummary>> FindGameSummaries() { throw new NotSupportedException(); }
            public UniRx.IObservable<GameAdvanced> GuessAndGetNextStep(long gameId, List<PlayerGuess> guesses, List<ConsumableUsed> consumablesUsed, QuestionRate rate, string stepType, bool allowMedia) { throw new NotSupportedException(); }
            public UniRx.IObservable<Unit> RejectGameInvitation(long gameId) { throw new NotSupportedException(); }
            public UniRx.IObservable<GameState> GetGameState(long gameId) { throw new NotSupportedException(); }
        }

        private class ImageQuestions : ClassicModeFeatureChecker
        {
            /// <summary>
            /// Image questions on, every other feature flag off.
            /// </summary>
            public bool IsImageQuestionsEnabled() { return true; }
            public bool IsNewQuestionScreenEnabled() { return false; }
            public bool IsQuestionReportEnabled() { return false; }
            public bool IsAnotherChanceAbTestingEnabled() { return false; }
            public bool IsUnlimitedAnotherChanceEnabled() { return false; }
            public bool IsWinCharacterVideoRewardEnabled() { return false; }
            public bool AreGameSummariesRetrievedWithoutQuestions() { return false; }
            public bool IsRouletteCustomizationEnabled() { return false; }
        }
    }
}
