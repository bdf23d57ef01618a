/*
 * Drives the battle screen. It turns view events (lobby opened, game resumed, question guessed,
 * back pressed, view closed) into use-case calls and renders the resulting battle state. After a
 * game is shown, a per-frame countdown and a polling timer both end in RefreshGame, which presents
 * the refreshed state and schedules the next poll, so the screen keeps updating in a loop. The
 * loop ends when a shown game is finished or expired, or when the view closes; either way the
 * shared Disposer is released. currentMatchMode, set by each entry point, decides which stored
 * battle later clicks and the back button act on.
 */
using System;
using Garvotor.Sylania.BattleMode.Core;
using Garvotor.Sylania.BattleMode.Core.Actions;
using Garvotor.Sylania.BattleMode.Core.Actions.AntiCheat;
using Garvotor.Sylania.BattleMode.Core.Domain;
using Garvotor.Sylania.BattleMode.Core.Domain.Services;
using Garvotor.Sylania.BattleMode.Presentation.BattleContent;
using Garvotor.Sylania.BattleMode.Presentation.ResignFriendlyBattle;
using Garvotor.Sylania.BattleMode.Presentation.Widget;
using Garvotor.Sylania.BattleMode.Infraestructure;
using Garvotor.Sylania.BattleMode.Shared;
using Garvotor.Sylania.Loader.Presentation;
using Garvotor.Sylania.Loader.UnityDelivery;
using Garvotor.Sylania.Shared.Core;
using Garvotor.Sylania.Shared.Core.Domain;
using Garvotor.Sylania.Shared.Presentation.Widgets;
using Garvotor.Sylania.Tutorial.Presentation.Events;
using Garvotor.Translation;
using Garvotor.Utilities.Rx;
using Functional.Maybe;
using UniRx;

namespace Garvotor.Sylania.BattleMode.Presentation {
    public class BattleModePresenter {
        private readonly BattleModeView view;
        private readonly BattleContent.BattleContentPresenter battleContentPresenter;
        private readonly BattlePlayerDetailsGateway playerDetails;
        private readonly BattleMetricsService battleMetricsService;
        private readonly LoaderView loader;
        private readonly BattleAdsService battleAdsService;
        private readonly Action resetAnotherChanceUses;
        private readonly RefreshBattle refreshBattle;
        private readonly GetLocalBattle getLocalBattle;
        private readonly Func<int> pollingTimeInSeconds;
        /// <summary>
        /// Hold the active countdown and poll so each can be cancelled before a new one starts;
        /// both are also added to the shared Disposer.
        /// </summary>
        private IDisposable timerSubscription;
        private IDisposable refreshSubscription;
        private readonly Func<long, BattleState, IObservable<Unit>> sendPendingGuess;
        private BattleLobbyWidgetPresenter lobby;
        private readonly Translator translator;
        private readonly Disposer subscriptions;
        private readonly IScheduler rxScheduler;
        /// <summary>
        /// Protected and parameterless, so only subclasses can call it; it leaves every field
        /// unset.
        /// </summary>
        protected BattleModePresenter () { }
        /// <summary>
        /// Written by OnGameResumed, OnQuestionGuessed and OnBattleCreated, and read by
        /// OnCategoryClicked and OnBackButtonClicked to load the stored battle.
        /// </summary>
        private BattleMatchMode currentMatchMode;
        private readonly ResignFriendlyBattleModalPresenter resignFriendlyBattleModalPresenter;
        private BattleRulesService battleRulesService;
        private readonly TutorialEventPublisher tutorialEventPublisher;
        private readonly FinishBattle finishBattle;

        public BattleModePresenter (BattleModeView view, BattleContentPresenterFactory battleContentPresenterFactory,
            BattleLobbyWidgetPresenterFactory lobbyFactory, GetLocalBattle getLocalBattle, RefreshBattle refreshBattle,
            BattlePlayerDetailsGateway playerDetails, Translator translator, BattleMetricsService battleMetricsService,
            BattleAppConfigGateway featureConfigGateway, BattleAnotherChanceGateway anotherChanceGateway, SendPendingGuess sendPendingGuess,
            LoaderView loader, BattleAdsService battleAdsService, GameSettingsWidgetPresenterFactory gameSettingsWidgetPresenterFactory, IScheduler rxScheduler,
            ResignFriendlyBattleModalPresenter resignFriendlyBattleModalPresenter, BattleRulesService battleRulesService, TutorialEventPublisher tutorialEventPublisher,
            FinishBattle finishBattle) {
            this.view = view;
            this.resignFriendlyBattleModalPresenter = resignFriendlyBattleModalPresenter;
            this.battleRulesService = battleRulesService;
            this.tutorialEventPublisher = tutorialEventPublisher;
            this.finishBattle = finishBattle;
            // The config string is parsed on every call, so each newly scheduled poll uses the
            // current setting, for example "10" gives 10 seconds; int.Parse throws if the text is
            // not an integer.
            pollingTimeInSeconds = () => int.Parse(featureConfigGateway.GetPollingTimeInSeconds());
            this.getLocalBattle = getLocalBattle;
            this.refreshBattle = refreshBattle;
            // Wraps the use case so the loader is shown while the pending guess is sent.
            this.sendPendingGuess = (battleId, battleState) => sendPendingGuess.Execute(battleId, battleState)
                .ShowLoading(loader);
            resetAnotherChanceUses = anotherChanceGateway.Reset;
            this.playerDetails = playerDetails;
            this.battleMetricsService = battleMetricsService;
            this.loader = loader;
            this.battleAdsService = battleAdsService;
            this.translator = translator;
            this.rxScheduler = rxScheduler;

            // The same Disposer is handed to the content and lobby factories below, so it must
            // exist before they are created.
            subscriptions = new Disposer ();
            view.GetTimerWidget ().Setup (translator);
            view.OnBackButtonClicked += OnBackButtonClicked;
            battleContentPresenter = battleContentPresenterFactory.Create (view.GetBattleContentWidget (), subscriptions);
            battleContentPresenter.OnCategoryClick += OnCategoryClicked;
            lobby = lobbyFactory.Create (view.GetLobbyWidget (), subscriptions);
            lobby.OnBattleCreated += OnBattleCreated;
            GameSettingsWidgetPresenter settingsPresenter = gameSettingsWidgetPresenterFactory.Create(view.GetGameSettingsWidget());
            settingsPresenter.OnRules += ShowRules;
            PublishTutorialEventWhenRulesPopupIsClosed(view);
            view.LobbyOpened += OnLobbyOpened;
            view.GameResumed += OnGameResumed;
            view.QuestionGuessed += OnQuestionGuessed;
            view.ViewClosed += OnViewClosed;
        }

        public void OnLobbyOpened () {
            battleContentPresenter.Reset ();
            // The three follow-ups run only when the lobby transition completes, in this order:
            // language enabled, lobby presented, rules modal if needed. If the transition errors,
            // none of them run.
            subscriptions.Add(
                GetView().ShowLobby ()
                    .DoOnCompleted (() => GetView().GetGameSettingsWidget().EnableLanguage())
                    .DoOnCompleted (lobby.Present)
                    .DoOnCompleted (() => ShowRulesIfNecessary ()).Subscribe ());
        }

        public void OnGameResumed (BattleGame game) {

            currentMatchMode = game.BattleMatchMode;
            GetView ().ShowIdle ();
            battleContentPresenter.Reset ();
            ShowPlayersInfo (game);
            SetupTimerAndInteraction (game);

            // On success the battle is reloaded from local storage for the same mode and presented
            // with ads; on error the game as passed in is presented and no ads are requested.
            subscriptions.Add (sendPendingGuess (game.Id, game.State)
                .Subscribe (_ => {
                    var battleGame = getLocalBattle.Execute(game.BattleMatchMode).Value;
                    Present (battleGame);
                    ShowPlayersInfo(battleGame);
                    RequestForAds(currentMatchMode);
                },
                    e => Present (game)));
        }

        /// <summary>
        /// previousGame is the state before the guess; the state after it is read from local
        /// storage. It animates the player's progress on the guessed category first, then the
        /// transition from the old state to the new one.
        /// </summary>
        public void OnQuestionGuessed (BattleGame previousGame, Category category, int quantityAnswered) {
            currentMatchMode = previousGame.BattleMatchMode;
            GetView ().ShowIdle ();
            var currentGame = getLocalBattle.Execute(previousGame.BattleMatchMode).Value;

            ShowPlayersInfo (currentGame);
            SetupTimerAndInteraction (currentGame);
            ShowFlyingPhrase (currentGame);

            subscriptions.Add(battleContentPresenter
                .ShowPlayerProgress(previousGame, category, quantityAnswered)
                .Subscribe(animatedCategory =>
                {
                    // The category emitted by the progress animation replaces the previous game's
                    // status for that category in the transition.
                    PresentWithAnimation(previousGame, currentGame, animatedCategory);
                    RequestForAds(currentMatchMode);
                }));
        }
        
        private BattleModeView GetView() {
            return view;
        }

        private BattleTimerWidget GetTimerView () {
            return GetView ().GetTimerWidget ();
        }

        private void ShowRulesIfNecessary () {
            if (battleRulesService.ShouldShowRules()) {
                subscriptions.Add(GetView().NavigateToRulesModal()
                    .Subscribe());
            }
        }

        public void OnBattleCreated (BattleGame game) {
            currentMatchMode = game.BattleMatchMode;
            // Presentation and the ad request wait for the battle-start animation, while the
            // reset, player info and timer below run immediately.
            subscriptions.Add (GetView ().ShowBattleStart ().Subscribe (_ => {
                Present (game);
                RequestForAds(currentMatchMode);
            }));
            battleContentPresenter.Reset ();
            ShowPlayersInfo (game);
            SetupTimerAndInteraction (game);
        }

        private void Present (BattleGame battleGame) {
            // Language stays disabled during play; only OnLobbyOpened enables it again.
            GetView().GetGameSettingsWidget().DisableLanguage();
            // Passing the same game as both states runs the transition with nothing to animate
            // between them.
            PresentWithAnimation (battleGame, battleGame);
        }

        void PresentWithAnimation (BattleGame previousGame, BattleGame currentGame,
            CategoryStatus previousCategoryOverride = null) {
            SetupTimerAndInteraction (currentGame);
            ShowFlyingPhrase (currentGame);
            // Every presentation restarts the polling timer, which is how the refresh loop
            // continues.
            ScheduledNextRefresh (currentGame);
            subscriptions.Add(
                battleContentPresenter.ShowBattleTransition (previousGame, currentGame, previousCategoryOverride)
                    .Delay (TimeSpan.FromSeconds (2.5), rxScheduler).Subscribe (_ =>
                        ShowResultsPopupIfFinished (currentGame)));
        }

        private void RequestForAds(BattleMatchMode battleMatchMode) {
            battleAdsService.Request(battleMatchMode);
        }

        private void SetupTimerAndInteraction (BattleGame game) {
            battleContentPresenter.ToggleButtonsAvailability (
                !game.IsFinished () && game.PlayerHasChances (PlayerId ()) && game.HasEnoughSecondsToPlay ());

            // The shown time is five seconds below the real remaining time, for example 65 seconds
            // left displays 60; the countdown below uses the same offset.
            GetTimerView ().SetTime (game.SecondsLeft()-5);
            BeginTimer (game);

            if (game.HasOpponent (PlayerId ())) {
                GetTimerView ().Show ();
            } else {
                GetTimerView ().Hide ();
            }
        }

        private void BeginTimer (BattleGame game) {
            // With zero or negative seconds left no countdown starts.
            if (game.SecondsLeft () <= 0) {
                return;
            }

            // The end time is fixed from the wall clock, so the countdown does not depend on frame
            // rate; with 30 seconds left, endTime is now plus 30 seconds.
            DateTime startTime = DateTime.UtcNow;
            DateTime endTime = startTime + TimeSpan.FromSeconds (game.SecondsLeft ());

            // Cancels any previous countdown so that only one updates the timer.
            timerSubscription?.Dispose ();

            // Each frame computes the remaining seconds and checks the play-time rule. The stream
            // ends once the remaining time turns negative, and Last passes on the final
            // non-negative value. The timer is then set to zero and, two seconds later, the game
            // is refreshed.
            timerSubscription = Observable.EveryUpdate ()
                                          .Select (_ => (float) (endTime - DateTime.UtcNow).TotalSeconds)
                                          .Do (_ => LockButtonsIfNotEnoughTime(game))
                                          .TakeWhile (remainingTime => remainingTime >= 0)
                                          .Do (remainingTime => GetTimerView ().SetTime (remainingTime-5))
                                          .Last ()
                                          .Do (remainingTime => GetTimerView ().SetTime (0))
                                          .Delay (TimeSpan.FromSeconds (2))
                                          .SubscribeToCompletion (() => RefreshGame (game.BattleMatchMode));

            subscriptions.Add (timerSubscription);
        }

        private void LockButtonsIfNotEnoughTime(BattleGame game)
        {
            // Runs every frame of the countdown, so buttons lock as soon as the game reports too
            // little time; the phrase is replaced by a single space.
            if (!game.HasEnoughSecondsToPlay()) {
                battleContentPresenter.ToggleButtonsAvailability(false);
                GetView().ShowPhrase(" ");
            }
        }

        public void RefreshGame(BattleMatchMode battleMatchMode) {
            // The stored battle is read before refreshing so the transition animates from the old
            // state to the refreshed one; it assumes a stored battle exists for the mode.
            var previousBattle = getLocalBattle.Execute(battleMatchMode).Value;
            
            subscriptions.Add (refreshBattle.Execute(battleMatchMode)
                .Select(maybeGame => maybeGame.Value)
                .Do (refreshedBattle => PresentWithAnimation (previousBattle, refreshedBattle))
                .Delay (TimeSpan.FromSeconds (1.35f), rxScheduler)
                .Subscribe (ShowPlayersInfo));
        }

        void ScheduledNextRefresh (BattleGame battleGame) {
            refreshSubscription?.Dispose ();
            // One-shot timer: when it fires, RefreshGame presents the new state and that
            // presentation schedules the next poll.
            refreshSubscription = Observable.Timer (TimeSpan.FromSeconds (pollingTimeInSeconds ()))
                                         .Subscribe (_ => RefreshGame (battleGame.BattleMatchMode));
            subscriptions.Add (refreshSubscription);
        }

        void OnCategoryClicked (Category category) {
            // Checks run in order: time, then chances, then finished. The first that fails shows
            // its message and the modal is not opened.
            var battleGame = getLocalBattle.Execute(currentMatchMode).Value;

            if (!battleGame.HasEnoughSecondsToPlay()) {
                GetView().ShowTimeUpMessage();
                return;
            }

            if (!battleGame.PlayerHasChances(PlayerId())) {
                GetView().ShowNoMoreChancesMessage();
                return;
            }

            if (battleGame.IsFinished()) {
                GetView().ShowGameFinishedMessage();
                return;
            }

            // The another-chance uses are reset before each category modal opens.
            resetAnotherChanceUses();
            GetView().NavigateToCategoryModal(battleGame, category);
        }

        void ShowResultsPopupIfFinished (BattleGame battleGame) {
            if (battleGame.IsFinished() || battleGame.IsExpired()) {
                // Disposing the shared subscriptions stops the countdown, polling and pending
                // animations, which ends the refresh loop.
                subscriptions.Dispose();
                GetTimerView().SetTime(0);
                // The end-of-battle modal opens only after finishBattle emits; the loader is shown
                // meanwhile.
                finishBattle.Execute(battleGame.BattleMatchMode).ShowLoading(loader).Subscribe(_ => NavigateToEndOfBattleModal(battleGame));
                battleMetricsService.SendBattleFinishedEvent(battleGame);

            }
        }

        private void NavigateToEndOfBattleModal(BattleGame battleGame) {
            GetView().NavigateToEndOfBattleModal(battleGame);
        }

        void ShowFlyingPhrase (BattleGame battleGame) {
            // Only the first matching case shows a phrase: timed up, checkmate, last chance with
            // time left, then just started. If none match, the current phrase stays.
            if (battleGame.IsTimedUp ()) {
                GetView ().ShowPhrase (translator.Translate ("TID_stack_lost_title"));
            }
            else if (battleGame.IsFinishedByCheckmate (PlayerId ())) {
                GetView ().ShowPhrase (translator.Translate ("TID_tower_duel_checkmate"));
            }
            else if (battleGame.IsLastChance (PlayerId ()) && battleGame.HasEnoughSecondsToPlay()){
                GetView ().ShowPhrase (translator.Translate ("TID_last_try"));
            }
            else if (battleGame.IsJustStarted (PlayerId ())) {
                GetView ().ShowPhrase (translator.Translate ("TID_select_category"));
            }
        }

        private long PlayerId () {
            return playerDetails.GetId ().Value;
        }

        private void SendExitBattleMetrics (BattleGame battle) {
            battleMetricsService.SendExitBattleMetrics (battle);
        }

        private void ShowPlayersInfo (BattleGame game) {
            GetView ().ShowPlayersInfo (game.GetProgress (PlayerId ()));
        }

        public void OnBackButtonClicked () {
            // With a stored battle for the current mode, the player exits it; with none, the view
            // goes straight home.
            getLocalBattle.Execute(currentMatchMode)
                .Do (ExitGame)
                .DoWhenAbsent (GoBackToHome);
        }

        private void ExitGame (BattleGame game) {
            // A friendly team duel needs confirmation in the resign modal first; metrics are sent
            // and home opens only if the modal calls back. Other battles exit at once.
            if (game.IsFriendlyTeamDuel()) {
                resignFriendlyBattleModalPresenter.Present(() => ResignFriendlyTeamDuel(game));
            } else {
                SendExitBattleMetrics(game);
                GoBackToHome();
            }
        }

        private void ResignFriendlyTeamDuel(BattleGame game) {
            SendExitBattleMetrics(game);
            GoBackToHome();
        }

        private void GoBackToHome() {
            GetView().NavigateToHome();
        }

        private void ShowRules() {
            subscriptions.Add(GetView().NavigateToRulesModal()
                .Subscribe());
        }

        private void PublishTutorialEventWhenRulesPopupIsClosed(BattleModeView view) {
            // Each close of the rules popup publishes a lobby tutorial event, and its subscription
            // is added to the shared Disposer.
            view.OnRulesPopupClose += () =>
                    tutorialEventPublisher.DoPublish(new BattleModeLobbyEvent())
                    .Subscribe()
                    .AddTo(subscriptions);
        }

        private void OnViewClosed() {
            // Closing the view releases every subscription held by the shared Disposer.
            subscriptions.Dispose();
        }

    }

}
