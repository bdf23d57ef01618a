/*
 * Checks what happens when a turn's answers are sent and the server says the player won.
 * AnswerOneQuestion starts a step for game 7 and records one correct guess through the shared
 * UnityPendingGameRepository. GetNextStep then sends the pending guesses to the test's GameServer,
 * which captures them and returns the GameAdvanced set in Answer. App settings are loaded from the
 * Rewards gateway so that the win reward is WinGameCrowns, and the crown inventory and crown limit
 * policy show whether it was paid. Prefs go to a per-test temporary folder that Dispose deletes.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Garvotor.Sylania.AnotherChance.Core.Domain;
using Garvotor.Sylania.AnotherChance.Infrastructure;
using Garvotor.Sylania.AppSettings.Core;
using Garvotor.Sylania.AppSettings.Core.Domain;
using Garvotor.Sylania.AppSettings.Core.Domain.Services;
using Garvotor.Sylania.AppSettings.Core.Infrastructure;
using Garvotor.Sylania.ClassicMode.Core;
using Garvotor.Sylania.ClassicMode.Core.Actions;
using Garvotor.Sylania.ClassicMode.Core.Actions.Messages;
using Garvotor.Sylania.ClassicMode.Core.Domain;
using Garvotor.Sylania.ClassicMode.Core.Infrastructure;
using Garvotor.Sylania.ClassicMode.Shared;
using Garvotor.Sylania.Integration.ClassicMode;
using Garvotor.Sylania.Inventory.Core.Actions;
using Garvotor.Sylania.Inventory.Core.Domain;
using Garvotor.Sylania.Inventory.Core.Infrastructure;
using Garvotor.Sylania.PowerUps.Core.Domain;
using Garvotor.Sylania.QuestionWarehouse.Core.Domain.Services;
using Garvotor.Sylania.QuestionWarehouse.Infraestructure;
using Garvotor.Sylania.Shared.Core;
using Garvotor.Sylania.Shared.Core.Domain;
using Garvotor.Sylania.Shared.Core.Service;
using Garvotor.Sylania.Shared.Infrastructure;
using Tests.Accounts;
using UniRx;
using UnityEngine;
using Xunit;
using Question = Garvotor.Sylania.Questions.Core.Domain.Question;
using QuestionType = Garvotor.Sylania.Questions.Core.Domain.QuestionType;

namespace Tests.ClassicMode
{
    public class WinCrownsTests : IDisposable
    {
        /// <summary>
        /// Used both as the reward the settings give and as the expected crown balance, so the two
        /// cannot drift apart.
        /// </summary>
        private const int WinGameCrowns = 3;
        private readonly string folder = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// Crowns start at 0, so the balance after a win equals the crowns added, as the second
        /// test's 0 also relies on.
        /// </summary>
        private readonly InventoryService inventory = new InventoryService(null);
        /// <summary>
        /// Shared by AnswerOneQuestion and GetNextStep, so the guess that Guess stores is the one
        /// GetNextStep sends.
        /// </summary>
        private readonly UnityPendingGameRepository pendingGame = new UnityPendingGameRepository();
        private readonly GameServer server = new GameServer();

        public WinCrownsTests()
        {
            Environment.SetEnvironmentVariable(PlayerPrefs.FolderVariable, folder);
            FrameLoop.Reset();
        }

        [Fact]
        public void WinningTheGameSendsTheTurnsGuessesAndAddsTheCrownsTheSettingsGive()
        {
            // A win without the limit flag; compare the second test, where an extra true argument
            // leads to no crowns.
            server.Answer = GameAdvanced.MyselfWonGame(null, Category.Science, TimeSpan.FromMinutes(4));
            AnswerOneQuestion();

            // The server and settings answer through Observable.Return, so the step finishes
            // synchronously and the asserts below see its results.
            NewGetNextStep().Execute(7, QuestionRate.Positive, true, QuestionType.Normal).Subscribe();

            Assert.Equal(new[] { 11L }, server.SentGuesses.Select(guess => guess.QuestionId));
            // "NORMAL" is the step type passed to Guess in AnswerOneQuestion, carried through to
            // the server.
            Assert.Equal("NORMAL", server.SentStepType);
            Assert.True(server.SentAllowMedia);
            Assert.Equal(WinGameCrowns, inventory.Get(Currency.Crowns));
            // After a won game, the pending turn is gone from the repository.
            Assert.False(pendingGame.Find().HasValue);
        }

        [Fact]
        public void AtTheCrownLimitAWonGameAddsNoCrowns()
        {
            // The trailing true makes this win hit the crown limit; the test shows that it yields
            // 0 crowns and a reached limit.
            server.Answer = GameAdvanced.MyselfWonGame(null, Category.Science, TimeSpan.FromMinutes(4), true);
            AnswerOneQuestion();

            NewGetNextStep().Execute(7, QuestionRate.Neutral, true, QuestionType.Normal).Subscribe();

            Assert.Equal(0, inventory.Get(Currency.Crowns));
            var limitReached = false;
            // A newly created policy still reports the limit, so that state is kept outside the
            // policy instance GetNextStep used.
            LimitedCrownPolicy.Create().IfLimitHasBeenReached(() => limitReached = true);
            Assert.True(limitReached);
        }

        private void AnswerOneQuestion()
        {
            var powerUpsUsed = new PowerUpsUsed();
            // The same PowerUpsUsed goes to StartStep and to Guess, so both act on one turn's
            // power-up record.
            new StartStep(pendingGame, powerUpsUsed).Execute(7);
            var question = new Question(11, "Question", new List<string> { "a", "b", "c", "d" }, AnswerOrdinal.First,
                Category.Science, QuestionType.Normal, new Dictionary<string, string>());
            // Guessing AnswerOrdinal.First on a question whose correct answer is First makes this
            // a correct guess for question 11.
            new Guess(pendingGame, powerUpsUsed, GuessTimer(), null).Execute(7, question, AnswerOrdinal.First, "NORMAL");
        }

        private GetNextStep NewGetNextStep()
        {
            var metrics = new Metrics("key", new LoggedPlayer(42, "ana"));
            var settings = new AppSettingsService(new InMemoryAppSettingsRepository(new Rewards()));
            // Subscribing loads the settings from Rewards before GetNextStep is built; the gateway
            // answers synchronously, so the reward is ready when the step runs.
            settings.Initialize().Subscribe();
            // AddCrowns writes to the same inventory the asserts read, and
            // LimitedCrownPolicy.Create gives the policy whose limit the second test checks.
            return new GetNextStep(server, pendingGame, metrics, new AddCrowns(inventory),
                new SubstractCurrency(inventory, null, metrics), new ConsumablesRepository(new UnityStocksRepository()),
                new ResetAnotherChance(new UnityAnotherChanceUsesByGoldRepository(), new UnityAnotherChanceUsesByVideoRepository()),
                LimitedCrownPolicy.Create(), new Subject<Exception>(), settings, new ImagesOn(), GuessTimer());
        }

        /// <summary>
        /// Builds a new timer over an in-memory repository on each call, so Guess and GetNextStep
        /// get separate instances.
        /// </summary>
        private static ClassicQuestionGuessElapsedTimeServiceModuleGateway GuessTimer()
        {
            return new ClassicQuestionGuessElapsedTimeServiceModuleGateway(
                new QuestionGuessElapsedTimeService(null, new InMemoryQuestionGuessElapsedTimeRepository()));
        }

        public void Dispose()
        {
            Environment.SetEnvironmentVariable(PlayerPrefs.FolderVariable, null);
            if (Directory.Exists(folder))
            {
                Directory.Delete(folder, true);
            }
        }

        private class GameServer : ClassicModeGateway
        {
            /// <summary>
            /// Set by each test before the step runs; GuessAndGetNextStep returns it as is.
            /// </summary>
            public GameAdvanced Answer;
            public List<PlayerGuess> SentGuesses;
            public string SentStepType;
            public bool SentAllowMedia;

            /// <summary>
            /// Captures the guesses, step type and media flag for the asserts; the game id,
            /// consumables and rate are ignored.
            /// </summary>
            public UniRx.IObservable<GameAdvanced> GuessAndGetNextStep(long gameId, List<PlayerGuess> guesses,
                List<ConsumableUsed> consumablesUsed, QuestionRate rate, string stepType, bool allowMedia)
            {
                SentGuesses = guesses;
                SentStepType = stepType;
                SentAllowMedia = allowMedia;
                return Observable.Return(Answer);
            }

            /// <summary>
            /// Any other call fails the test by throwing.
            /// </summary>
            public UniRx.IObservable<GameInMyTurn> CreateGame(string language, bool allowMedia) { throw new NotSupportedException(); }
            public UniRx.IObservable<GameInMyTurn> CreateGameAgainstOpponent(string language, long opponentId, bool allowMedia) { throw new NotSupportedException(); }
            public UniRx.IObservable<GameSummary> ResignGame(long gameId) { throw new NotSupportedException(); }
            public UniRx.IObservable<Unit> ResignTurn(long gameId, bool allowMedia) { throw new NotSupportedException(); }
            public UniRx.IObservable<List<GameSummary>> FindGameSummariesWithQuestions() { throw new NotSupportedException(); }
            public UniRx.IObservable<List<GameSummary>> FindGameSummaries() { throw new NotSupportedException(); }
            public UniRx.IObservable<Unit> RejectGameInvitation(long gameId) { throw new NotSupportedException(); }
            public UniRx.IObservable<GameInMyTurn> GetGameInMyTurn(long gameId, bool allowMedia) { throw new NotSupportedException(); }
            public UniRx.IObservable<GameState> GetGameState(long gameId) { throw new NotSupportedException(); }
        }

        private class Rewards : AppSettingsGateway
        {
            public UniRx.IObservable<AppSettings> RetrieveAppSettings()
            {
                // Only the classic-mode rewards are filled in, with WinGameCrowns as the win
                // reward; every other section is null.
                return Observable.Return(new AppSettings(null, new ClassicModeConfig(new RewardsConfig(WinGameCrowns), null, null),
                    null, null, null, null, null, null, null));
            }
        }

        private class ImagesOn : ClassicModeFeatureChecker
        {
            /// <summary>
            /// Image questions on, every other flag off.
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
