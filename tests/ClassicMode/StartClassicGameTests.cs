/*
 * Drives the real game creation widget prefab and its presenter end to end, with test classes for
 * the server, friends, search and loader. The game language is set to "es" through
 * UnityGameLanguageService, and the play button's click handler is invoked directly. Two frames
 * are pumped before checking what the server received and which game ids the presenter's
 * OnNewGameCreated announced. Prefs go to a per-test temporary folder that Dispose removes.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Garvotor.Sylania.Authentication.Core.Infrastructure;
using Garvotor.Sylania.ClassicMode.Core;
using Garvotor.Sylania.ClassicMode.Core.Actions;
using Garvotor.Sylania.ClassicMode.Core.Actions.Messages;
using Garvotor.Sylania.ClassicMode.Core.Domain;
using Garvotor.Sylania.ClassicMode.Presentation;
using Garvotor.Sylania.ClassicMode.Shared;
using Garvotor.Sylania.ClassicMode.UnityDelivery.Widgets;
using Garvotor.Sylania.Friends.Core.Actions;
using Garvotor.Sylania.Inventory.Core.Domain;
using Garvotor.Sylania.Loader.UnityDelivery;
using Garvotor.Sylania.PowerUps.Core.Domain;
using Garvotor.Sylania.Shared.Core;
using Garvotor.Sylania.Shared.Core.Domain;
using Garvotor.Sylania.Shared.Infrastructure;
using Tests.Accounts;
using UniRx;
using UnityEngine;
using Xunit;

namespace Tests.ClassicMode
{
    /// <summary>
    /// Starting a classic game from the board's game creation widget, as UnityBoardView's provider joins it: Play with
    /// the random opponent picked asks the server for a game in the player's game language and hands the new game to
    /// the board.
    /// </summary>
    public class StartClassicGameTests : IDisposable
    {
        /// <summary>
        /// Unique per test instance, so the game language and any other prefs written here stay
        /// within this test.
        /// </summary>
        private readonly string folder = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid().ToString("N"));

        public StartClassicGameTests()
        {
            // Set before anything is stored, so prefs written during the test, such as the game
            // language, land in this test's folder.
            Environment.SetEnvironmentVariable(PlayerPrefs.FolderVariable, folder);
            FrameLoop.Reset();
        }

        [Fact]
        public void PlayAgainstARandomOpponentCreatesTheGameInTheGameLanguageAndShowsItOnTheBoard()
        {
            var server = new GameServer();
            var languages = new UnityGameLanguageService(new UnityApplicationLanguage());
            languages.SetGameLanguage("es");
            var widget = UnityEngine.Object.Instantiate(Resources.Load<UnityGameCreationWidget>("Prefabs/GameCreationWidget"));
            // CreateGame is the action the play button reaches, built with ImagesOn turning image
            // questions on; the expected "es media" shows that allowMedia arrives true.
            var presenter = new GameCreationWidgetPresenter(widget,
                new CreateGame(server, languages, new Metrics("key", new LoggedPlayer(42, "ana")), new Subject<Exception>(), new ImagesOn()),
                null, new NoFriends(), new NoSearch(), new NoLoader());
            var started = new List<long>();
            // Records the id of each game state the presenter hands on, here the server's game 7.
            presenter.OnNewGameCreated += (state, step) => started.Add(state.Id);

            presenter.Present();
            widget.GetPlayButton().onClick.Invoke();
            // The assertions are checked after two pumped frames rather than straight after the
            // click.
            FrameLoop.RunFrames(2);

            // The server records the language followed by " media" when allowMedia is true, so "es
            // media" proves both the chosen language and that media were allowed.
            Assert.Equal(new[] { "es media" }, server.Created);
            Assert.Equal(new[] { 7L }, started);
        }

        public void Dispose()
        {
            Environment.SetEnvironmentVariable(PlayerPrefs.FolderVariable, null);
            if (Directory.Exists(folder))
            {
                Directory.Delete(folder, true);
            }
        }

        /// <summary>
        /// Answers CreateGame with a playable game 7 in the requested language and records each
        /// call as one string.
        /// </summary>
        private class GameServer : ClassicModeGateway
        {
            public readonly List<string> Created = new List<string>();

            public UniRx.IObservable<GameInMyTurn> CreateGame(string language, bool allowMedia)
            {
                Created.Add(language + (allowMedia ? " media" : string.Empty));
                return Observable.Return(GameInMyTurn.Playable(
                    new GameState(7, new OpponentDetails(), new List<Category>(), new List<Category>(), 0, 0, language), null));
            }

            /// <summary>
            /// Returns an empty list instead of throwing, so a summaries lookup during the flow
            /// does not fail the test; the other members throw to flag any unexpected call.
            /// </summary>
            public UniRx.IObservable<List<GameSummary>> FindGameSummariesWithQuestions() { return Observable.Return(new List<GameSummary>()); }
            public UniRx.IObservable<GameInMyTurn> GetGameInMyTurn(long gameId, bool allowMedia) { throw new NotSupportedException(); }
            public UniRx.IObservable<GameInMyTurn> CreateGameAgainstOpponent(string language, long opponentId, bool allowMedia) { throw new NotSupportedException(); }
            public UniRx.IObservable<GameSummary> ResignGame(long gameId) { throw new NotSupportedException(); }
            public UniRx.IObservable<Unit> ResignTurn(long gameId, bool allowMedia) { throw new NotSupportedException(); }
            public UniRx.IObservable<List<GameSummary>> FindGameSummaries() { throw new NotSupportedException(); }
            public UniRx.IObservable<GameAdvanced> GuessAndGetNextStep(long gameId, List<PlayerGuess> guesses, List<ConsumableUsed> consumablesUsed, QuestionRate rate, string stepType, bool allowMedia) { throw new NotSupportedException(); }
            public UniRx.IObservable<Unit> RejectGameInvitation(long gameId) { throw new NotSupportedException(); }
            public UniRx.IObservable<GameState> GetGameState(long gameId) { throw new NotSupportedException(); }
        }

        private class NoFriends : GetFriends
        {
            /// <summary>
            /// Answers with an empty friends list.
            /// </summary>
            public override UniRx.IObservable<List<UserProfile>> Execute() { return Observable.Return(new List<UserProfile>()); }
        }

        /// <summary>
        /// Overrides nothing, so it runs with SearchUsers' own behaviour.
        /// </summary>
        private class NoSearch : SearchUsers
        {
        }

        private class NoLoader : LoaderView
        {
            /// <summary>
            /// Passes the source through untouched, and Begin and End do nothing, so no loading
            /// overlay is shown or awaited.
            /// </summary>
            public UniRx.IObservable<T> SetupObservable<T>(UniRx.IObservable<T> source) { return source; }
            public void Begin() { }
            public void End() { }
        }

        private class ImagesOn : ClassicModeFeatureChecker
        {
            /// <summary>
            /// Image questions on and every other flag off.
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
