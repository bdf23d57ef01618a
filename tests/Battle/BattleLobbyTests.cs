/*
 * Builds a BattleModePresenter over a LobbyView, raises the view's events by hand, and then checks
 * either the duel screen's labels or the calls the presenter made. LobbyView wraps the real duel
 * screen prefab. The small nested classes give the presenter fixed answers or count its calls, and
 * the constructor arguments left null are not set for these tests. Time is moved with
 * FrameLoop.RunSeconds, and Scheduler.Immediate is passed in, so the test can read results as soon
 * as the time has run.
 */
using System;
using System.Collections.Generic;
using Functional.Maybe;
using Garvotor.Sylania.BattleMode.Core.Actions;
using Garvotor.Sylania.BattleMode.Core;
using Garvotor.Sylania.BattleMode.Core.Domain;
using Garvotor.Sylania.BattleMode.Core.Domain.Services;
using Garvotor.Sylania.BattleMode.Infraestructure;
using Garvotor.Sylania.BattleMode.Presentation;
using Garvotor.Sylania.BattleMode.Presentation.BattleContent;
using Garvotor.Sylania.BattleMode.Presentation.Widget;
using Garvotor.Sylania.BattleMode.Shared;
using Garvotor.Sylania.BattleMode.UnityDelivery;
using Garvotor.Sylania.BattleMode.UnityDelivery.BattleContent;
using Garvotor.Sylania.Shared.Core;
using Garvotor.Sylania.Shared.Core.Domain;
using Garvotor.Sylania.Shared.Presentation.Widgets;
using Garvotor.Translation;
using Garvotor.UnityTranslationClient;
using UniRx;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Garvotor.Sylania.Shared.Infrastructure.Metrics;

namespace Tests.Battle
{
    /// <summary>
    /// The duel's lobby, as BattleModePresenter opens it on the duel screen: the categories start over at 0, whatever
    /// scores the last duel left on the screen.
    /// </summary>
    public class BattleLobbyTests
    {
        /// <summary>
        /// xUnit builds a new instance of the class for each test, so the frame loop is reset and
        /// the English translator is set before every test.
        /// </summary>
        public BattleLobbyTests()
        {
            FrameLoop.Reset();
            TranslatorProvider.InitTranslator("en");
        }

        [Fact]
        public void TheLobbyShowsEveryCategoryAtZeroAfterADuel()
        {
            var view = new LobbyView();
            var translator = TranslatorProvider.GetTranslator();
            // The presenter is not stored. The test relies on it hooking the view's events when it
            // is built, so raising LobbyOpened below reaches it.
            new BattleModePresenter(view, new BattleContentPresenterFactory(null, translator, Scheduler.Immediate), new NoLobby(),
                null, null, null, translator, null, null, new NoAnotherChance(), null, null, null, new NoSettings(),
                Scheduler.Immediate, null, new RulesSeen(), null, null);
            // Leaves a score of 1 and 2 on History, as a past duel would, so the assertions can
            // see it go back to 0.
            view.Content.ForceCategoryScore(Category.History, 1, 2);

            // Raises LobbyOpened, the event the presenter gets when the lobby opens.
            view.OpenLobby();

            // Finds the History score labels by their path in the widget's hierarchy. If a child
            // of the prefab is renamed, Find returns null and the test fails with a null reference
            // instead of an assertion.
            var scores = view.Content.transform.Find("categoryButtons/History");
            Assert.Equal("0", scores.Find("myScoreNumber").GetComponent<TMPro.TextMeshProUGUI>().text);
            Assert.Equal("0", scores.Find("opponentScoreNumber").GetComponent<TMPro.TextMeshProUGUI>().text);
        }

        /// <summary>
        /// Each answer presents the duel again and sets the next poll (battle_polling_time_in_seconds): two answers in one
        /// polling time ask the server once when it is up, not once for each answer.
        /// </summary>
        [Fact]
        public void AnswersInOnePollingTimeRefreshTheDuelOnce()
        {
            var view = new LobbyView();
            var translator = TranslatorProvider.GetTranslator();
            var battles = new InMemoryBattleRepository();
            var duel = Duel();
            // The duel is put in the local repository so that GetLocalBattle can return it to the
            // presenter.
            battles.Put(duel);
            var refreshes = new Refreshes();
            // The player details gateway answers 1, which is the id of the first player in Duel().
            new BattleModePresenter(view, new BattleContentPresenterFactory(new Ana(), translator, Scheduler.Immediate), new NoLobby(),
                new GetLocalBattle(battles), refreshes, new Ana(), translator, null, new PollingTime(), new NoAnotherChance(), null,
                null, new NoAds(), new NoSettings(), Scheduler.Immediate, null, new RulesSeen(), null, null);

            // The first answer comes at 0 s and the second at 5 s. PollingTime gives 15, so the
            // polls are set for 15 s or 20 s. Running 20 more seconds ends at 25 s, past both, so
            // whichever poll was kept has fired, and exactly one refresh is expected.
            view.Guess(duel, Category.History);
            FrameLoop.RunSeconds(5);
            view.Guess(duel, Category.Arts);
            FrameLoop.RunSeconds(20);

            Assert.Equal(1, refreshes.Count);
        }

        /// <summary>
        /// An ACTIVE duel with id 77 in STREAK mode, ending an hour from now, with two
        /// single-player teams whose players have ids 1 and 2. Both players share the same empty
        /// score list.
        /// </summary>
        private static BattleGame Duel()
        {
            var scores = new List<PlayerScore>();
            return new BattleGame(77, BattleState.ACTIVE, TeamStatus.NO_RESULT,
                new TeamProgress("a", new List<PlayerProgress> { new PlayerProgress(UserProfile.NotFromFacebook(1, "ana"), 3, 0, scores, Maybe<Category>.Nothing) }, 0, 0),
                new TeamProgress("b", new List<PlayerProgress> { new PlayerProgress(UserProfile.NotFromFacebook(2, "kai"), 3, 0, scores, Maybe<Category>.Nothing) }, 0, 0),
                DateTime.UtcNow.AddHours(1), BattleScoreMode.STREAK, BattleMatchMode.DUEL, new List<BattleReward>(), 3,
                Maybe<BattlePlayerEloRating>.Nothing, 0);
        }

        /// <summary>The duel screen's own widgets, its content widget woken as the screen would wake it.</summary>
        private class LobbyView : BattleModeView
        {
            /// <summary>
            /// Only the content widget is instantiated. The timer, lobby and settings widgets are
            /// returned straight from the loaded prefab.
            /// </summary>
            private readonly UnityBattleModeView screen = Resources.Load<UnityBattleModeView>("Prefabs/BattleModeScreen");
            public readonly UnityBattleContentWidget Content;

            public LobbyView()
            {
                // Instantiating gives a copy in the scene whose labels the test can change and
                // read. The loaded asset itself is left untouched.
                Content = UnityEngine.Object.Instantiate(screen.GetBattleContentWidget());
            }

            /// <summary>
            /// Each event starts with an empty handler, so raising it never throws, even when
            /// nothing has subscribed.
            /// </summary>
            public event Action OnBackButtonClicked = () => { };
            public event Action OnRulesPopupClose = () => { };
            public event Action LobbyOpened = () => { };
            public event Action ViewClosed = () => { };
            public event Action<BattleGame> GameResumed = game => { };
            public event Action<BattleGame, Category, int> QuestionGuessed = (game, category, answers) => { };

            public void OpenLobby() => LobbyOpened();
            /// <summary>
            /// Passes 1 as the int argument of QuestionGuessed, named answers in its handler.
            /// </summary>
            public void Guess(BattleGame duel, Category category) => QuestionGuessed(duel, category, 1);
            public UnityBattleContentWidget GetBattleContentWidget() => Content;
            public BattleTimerWidget GetTimerWidget() => screen.GetTimerWidget();
            public BattleLobbyWidget GetLobbyWidget() => screen.GetLobbyWidget();
            public GameSettingsWidget GetGameSettingsWidget() => screen.GetGameSettingsWidget();
            /// <summary>
            /// ReturnUnit emits one Unit and completes, so whatever the presenter chains after
            /// ShowLobby, ShowBattleStart or NavigateToRulesModal goes on at once.
            /// </summary>
            public UniRx.IObservable<Unit> ShowLobby() => Observable.ReturnUnit();
            public void ShowPlayersInfo(BattleProgress progress) { }
            public void ShowIdle() { }
            public void ShowPhrase(string phrase) { }
            public void ShowNoMoreChancesMessage() { }
            public void ShowTimeUpMessage() { }
            public void ShowGameFinishedMessage() { }
            public UniRx.IObservable<Unit> ShowBattleStart() => Observable.ReturnUnit();
            public Button GetStartButton() => null;
            public void DoPlayTutorialClick() { }
            public void NavigateToCategoryModal(BattleGame battle, Category category) { }
            public void NavigateToHome() { }
            public void NavigateToEndOfBattleModal(BattleGame battleGame) { }
            public UniRx.IObservable<Unit> NavigateToRulesModal() => Observable.ReturnUnit();
        }

        /// <summary>
        /// Gives the presenter a lobby presenter whose Present does nothing. The base constructor
        /// gets only nulls.
        /// </summary>
        private class NoLobby : BattleLobbyWidgetPresenterFactory
        {
            public NoLobby() : base(null, null, null, null, null, null) { }
            public override BattleLobbyWidgetPresenter Create(BattleLobbyWidget widget, Garvotor.Utilities.Rx.Disposer subscriptions) => new Lobby();

            private class Lobby : BattleLobbyWidgetPresenter
            {
                public override void Present() { }
            }
        }

        /// <summary>
        /// Counts each Execute call. The empty observable completes without returning a duel.
        /// </summary>
        private class Refreshes : RefreshBattle
        {
            public int Count;

            public UniRx.IObservable<Maybe<BattleGame>> Execute(BattleMatchMode battleMatchMode)
            {
                Count++;
                return Observable.Empty<Maybe<BattleGame>>();
            }
        }

        private class Ana : BattlePlayerDetailsGateway
        {
            public Maybe<long> GetId() => 1L.ToMaybe();
        }

        private class PollingTime : BattleAppConfigGateway
        {
            /// <summary>
            /// The polling time of 15 seconds is what the timing in the second test is worked out
            /// from.
            /// </summary>
            public string GetPollingTimeInSeconds() => "15";
            public string GetShowAdsOnChances() => "0";
            public string GetSecondsBetweenShownAds() => "0";
        }

        private class NoAds : BattleAdsService
        {
            public override void Request(BattleMatchMode battleMatchMode) { }
        }

        private class NoSettings : GameSettingsWidgetPresenterFactory
        {
            public override GameSettingsWidgetPresenter Create(GameSettingsWidget gameSettingsWidget) => new Settings();

            private class Settings : GameSettingsWidgetPresenter { }
        }

        private class RulesSeen : BattleRulesService
        {
            /// <summary>
            /// Answers that the rules need not be shown.
            /// </summary>
            public override bool ShouldShowRules() => false;
        }

        /// <summary>
        /// Reports 0 chances, and a gold popup request ends at once with Dismissed.
        /// </summary>
        private class NoAnotherChance : BattleAnotherChanceGateway
        {
            public void Reset() { }
            public int Get() => 0;
            public void Use() { }
            public bool IsGoldAnotherChanceShowing() => false;
            public UniRx.IObservable<BattleAnotherChanceResult> ShowGoldAnotherChancePopup(Placement placement,
                Func<int, bool> tryToUseAnotherChance, Action onTryingToBuyWithoutCurrency, bool showLife = true) =>
                Observable.Return(BattleAnotherChanceResult.Dismissed);
            public void HideGoldAnotherChancePopup() { }
        }
    }
}
