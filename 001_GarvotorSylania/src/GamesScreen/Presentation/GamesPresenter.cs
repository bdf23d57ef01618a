/*
 * Drives the games dashboard screen: it loads the player's game summaries, sorts them into four
 * sections (my turn, their turn, waiting for the opponent's approval, finished) and routes taps on
 * those entries to resume, invitation, recap or rematch flows. Present builds the view once and
 * shows cached summaries or fetches them with a spinner. It then starts a 30-second auto-refresh
 * and listens for game updates pushed through the dock. Every render goes through ShowGames. Rx
 * subscriptions made along the way are collected in one disposer, which Hide releases along with
 * the dock listener.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Garvotor.Sylania.ClassicMode.Core.Actions;
using Garvotor.Sylania.ClassicMode.Core.Actions.Messages;
using Garvotor.Sylania.ClassicMode.Core.Domain;
using Garvotor.Sylania.ClassicMode.UnityDelivery.Views;
using Garvotor.Sylania.Dock.Presentation;
using Garvotor.Sylania.GamesScreen.Presentation.Navigation;
using Garvotor.Sylania.GamesScreen.Presentation.Services;
using Garvotor.Sylania.GamesScreen.UnityDelivery;
using Garvotor.Sylania.Home.Presentation;
using Garvotor.Sylania.Inventory.Core.Actions;
using Garvotor.Sylania.Inventory.Core.Domain;
using Garvotor.Sylania.Inventory.Presentation;
using Garvotor.Sylania.Invitations.Core.Domain;
using Garvotor.Sylania.Invitations.Presentation;
using Garvotor.Sylania.Loader.Presentation;
using Garvotor.Sylania.Loader.UnityDelivery;
using Garvotor.Sylania.PowerUps.Core.Domain;
using Garvotor.Sylania.Shared.Core;
using Garvotor.Sylania.Shared.Infrastructure;
using Garvotor.Sylania.Shared.Presentation;
using Garvotor.Sylania.Shared.Presentation.CollapsableLayout;
using Garvotor.Sylania.Shop.Infrastructure;
using Garvotor.Utilities.Rx;
using Functional.Maybe;
using UniRx;
using Game = Garvotor.Sylania.ClassicMode.Core.Actions.Messages.GameState;
using Status = Garvotor.Sylania.ClassicMode.Core.Domain.Status;

namespace Garvotor.Sylania.GamesScreen.Presentation
{
    public class GamesPresenter : Hideable
    {
        /// <summary>
        /// Period of the background refresh started by ScheduledGamesRefresh; with 30 seconds, a
        /// dashboard left open for two minutes refetches four times.
        /// </summary>
        private const float SecondsToAutoRefresh = 30.0f;

        /// <summary>
        /// Collects the subscriptions from Present, refreshes, navigation and game starts so that
        /// Hide can release them together.
        /// </summary>
        private readonly Disposer subscriptions = Disposer.Create();

        private readonly GamesBadgeService gamesBadgeService;

        private readonly LazyInit<UnityGamesView> lazyView;

        private readonly Clock clock;

        private readonly Metrics metrics;

        private readonly CrownLimitPolicy crownLimitPolicy;

        /// <summary>
        /// Fetch without a loader, used by the timed refresh and the manual refresh, which shows
        /// its own mini loader instead.
        /// </summary>
        private readonly Func<IObservable<List<GameSummary>>> retrieveGames;

        /// <summary>
        /// Same fetch as retrieveGames but under the background spinner; Present uses it only when
        /// the repository is not up to date.
        /// </summary>
        private readonly Func<IObservable<List<GameSummary>>> retrieveGamesWithLoading;

        private readonly Func<long, IObservable<GameInMyTurn>> resumeGame;

        private readonly Func<long, IObservable<GameInMyTurn>> createGameAgainstOpponent;

        private readonly Func<long, IObservable<Game>> getGameState;

        /// <summary>
        /// Synchronous lookup returning Maybe; an empty result means no summary is known for that
        /// id.
        /// </summary>
        private readonly Func<long, Maybe<GameSummary>> retrieveGameSummary;

        private readonly Func<long, IObservable<Unit>> rejectGameInvitation;

        private readonly Func<bool> hasEnoughLivesToPlay;

        private readonly Func<bool> hasVipPass;

        private readonly OutOfLivesPresenter outOfLivesPresenter;

        private readonly GamesNavigator navigator;

        private readonly LoaderView willyLoader;

        private readonly DockWidgetPresenter dockWidgetPresenter;

        private readonly CollapsibleLayoutPresenterFactory collapsibleLayoutPresenterFactory;

        private readonly SocialWidgetPresenterFactory socialWidgetPresenterFactory;

        private readonly CreatorInvitationPresenter battleModeInvitationPresenter;

        private readonly GameSummariesRepository gameSummariesRepository;

        /// <summary>
        /// This field and the four layout presenters below stay null until the first GetView call
        /// creates them from the view's sub-views.
        /// </summary>
        private SocialWidgetPresenter socialWidgetPresenter;

        private CollapsableLayoutPresenter myTurnLayoutPresenter;

        private CollapsableLayoutPresenter pendingApprovalLayoutPresenter;

        private CollapsableLayoutPresenter theirTurnLayoutPresenter;

        private CollapsableLayoutPresenter finishedLayoutPresenter;

        /// <summary>
        /// Leaves every dependency unassigned; only the public constructor below sets the fields.
        /// </summary>
        protected GamesPresenter()
        { }

        public GamesPresenter(RetrieveGameSummaries retrieveGameSummariesAction,
            ResumeGame resumeGameAction,
            RetrieveGameSummary retrieveGameSummaryAction,
            GetGameState getGameStateAction,
            RejectGameInvitation rejectGameInvitationAction,
            CreateGameAgainstOpponent createGameAgainstOpponentAction,
            HasEnoughLives hasEnoughLivesAction,
            CreatorInvitationPresenter battleModeInvitationPresenter,
            GameSummariesRepository gameSummariesRepository,
            GamesBadgeService gamesBadgeService,
            CrownLimitPolicy crownLimitPolicy,
            LazyInit<UnityGamesView> view,
            DockWidgetPresenter dockWidgetPresenter,
            CollapsibleLayoutPresenterFactory collapsibleLayoutPresenterFactory,
            SocialWidgetPresenterFactory socialWidgetPresenterFactory,
            OutOfLivesPresenter outOfLivesPresenter,
            GamesNavigator navigator,
            LoaderView backgroundSpinnerLoader,
            LoaderView willyLoader,
            Clock clock,
            VipMembershipSubscriptionChecker vipMembershipSubscriptionChecker,
            Metrics metrics)
        {
            // Each action is wrapped in a delegate here, so the rest of the class calls plain
            // functions. The background spinner is captured only by the wrapped delegates and is
            // not kept in a field.
            retrieveGames = retrieveGameSummariesAction.Execute;
            retrieveGamesWithLoading = () =>
                retrieveGameSummariesAction.Execute()
                    .ShowLoading(backgroundSpinnerLoader);
            resumeGame = resumeGameAction.Execute;
            getGameState = getGameStateAction.Execute;
            retrieveGameSummary = retrieveGameSummaryAction.Execute;
            rejectGameInvitation = (gameId) =>
                rejectGameInvitationAction.Execute(gameId)
                    .ShowLoading(backgroundSpinnerLoader);
            hasEnoughLivesToPlay = hasEnoughLivesAction.Execute;
            // Games created from this presenter always report the dashboard friends list as their
            // location, including rematches from finished games.
            createGameAgainstOpponent = opponentId =>
                createGameAgainstOpponentAction.Execute(opponentId,
                        Metrics.GameAgainstFriendLocation.DashboardFriendsList)
                    .ShowLoading(backgroundSpinnerLoader);
            hasVipPass = vipMembershipSubscriptionChecker.Check;
            this.battleModeInvitationPresenter = battleModeInvitationPresenter;
            this.gameSummariesRepository = gameSummariesRepository;
            this.lazyView = view;
            this.gamesBadgeService = gamesBadgeService;
            this.clock = clock;
            this.metrics = metrics;
            this.crownLimitPolicy = crownLimitPolicy;
            this.outOfLivesPresenter = outOfLivesPresenter;
            this.navigator = navigator;
            this.willyLoader = willyLoader;
            this.dockWidgetPresenter = dockWidgetPresenter;
            this.collapsibleLayoutPresenterFactory = collapsibleLayoutPresenterFactory;
            this.socialWidgetPresenterFactory = socialWidgetPresenterFactory;
        }

        private UnityGamesView GetView()
        {
            // The callback creates the social widget and the four section presenters, starts each
            // section hidden, and hooks up the view's refresh and create-game events. Every method
            // that reads those presenter fields reaches them through GetView.
            return lazyView.Get(view =>
            {
                socialWidgetPresenter = socialWidgetPresenterFactory.Create(view.GetSocialWidgetView());
                myTurnLayoutPresenter = collapsibleLayoutPresenterFactory.Create(view.GetMyTurnLayout());
                pendingApprovalLayoutPresenter = collapsibleLayoutPresenterFactory.Create(view.GetPendingApprovalLayout());
                theirTurnLayoutPresenter = collapsibleLayoutPresenterFactory.Create(view.GetTheirTurnLayout());
                finishedLayoutPresenter = collapsibleLayoutPresenterFactory.Create(view.GetFinishedLayout());
                myTurnLayoutPresenter.Hide();
                pendingApprovalLayoutPresenter.Hide();
                theirTurnLayoutPresenter.Hide();
                finishedLayoutPresenter.Hide();
                
                // Classic play from the social widget goes through the same lives check and game
                // creation as the other start paths; battle mode instead opens an invitation
                // tagged with the Games referral.
                socialWidgetPresenter.OnPlayClassicMode += StartClassicGameAgainstOpponent;
                socialWidgetPresenter.OnPlayBattleMode += opponentId =>
                {
                    battleModeInvitationPresenter.Present(opponentId,
                        InvitationReferral.Games);
                };
                view.RefreshDashboard += RefreshDashboard;
                view.OnCreateGame += OnCreateGameRequested;
            });
        }

        public virtual void Present()
        {
            // GetView must run before socialWidgetPresenter is used, because that presenter is
            // created by the view setup callback.
            var gameView = GetView();
            SubscribeToNotificationsFromDock();
            socialWidgetPresenter.Present(subscriptions);
            dockWidgetPresenter.Present(DockLocation.Games);
            gameView.Show();
            gameView.ResetScrollPosition();
            // The banner space is reserved only for players without a VIP pass.
            gameView.ToggleBannerSpace(!hasVipPass());
            // Opening the screen always collapses the sections. If the repository is up to date,
            // the cached summaries are drawn at once with no request. Otherwise the list appears
            // when the spinner-backed fetch emits.
            if (gameSummariesRepository.IsUpdated())
            {
                ShowGames(gameSummariesRepository.GetAll(), shouldCollapse: true);
            }
            else
            {
                IDisposable GamesLoading = retrieveGamesWithLoading()
                    .Subscribe(games => ShowGames(games, shouldCollapse: true));
                subscriptions.Add(GamesLoading);
            }

            // The auto-refresh is added to subscriptions, so Hide stops it along with the other
            // work.
            IDisposable refreshGames = ScheduledGamesRefresh();
            subscriptions.Add(refreshGames);
        }

        /// <summary>
        /// Shows the dashboard first and then the end-of-game popup over it. The third argument
        /// turns off rematch when the crown limit status is Blocked. The popup is flagged as a
        /// first display, unlike the one ViewRecap opens.
        /// </summary>
        public virtual void PresentFirstEndOfGame(GameSummary summary)
        {
            Present();
            var blockedStatus = crownLimitPolicy.GetStatus().Equals(Status.Blocked);
            GetView().OpenEndOfGamePopup(summary, true, !blockedStatus, OnRematchGame, OnEndOfGamePopupClose);
        }

        /// <summary>
        /// After the first end-of-game popup closes, a LimitReached crown status adds a follow-up
        /// popup; any other status closes silently.
        /// </summary>
        private void OnEndOfGamePopupClose()
        {
            var limitReachedStatus = crownLimitPolicy.GetStatus().Equals(Status.LimitReached);
            if (limitReachedStatus)
            {
                GetView().ShowLimitReachedPopup();
            }
        }

        /// <summary>
        /// Each tick starts a fetch without a loader, and each result is drawn with the
        /// non-collapsing ShowGames overload, so the periodic refresh does not request a collapse.
        /// </summary>
        private IDisposable ScheduledGamesRefresh()
        {
            return Observable.Interval(TimeSpan.FromSeconds(SecondsToAutoRefresh))
                .SelectMany(_ => retrieveGames())
                .Subscribe(ShowGames);
        }

        /// <summary>
        /// Wraps the navigation in a single-value observable so that ShowLoading can run it under
        /// the large loader.
        /// </summary>
        private void OpenGameInMyTurn(Game gameState, Step step)
        {
            IDisposable openGame = Observable.ReturnUnit()
                .ShowLoading(willyLoader, _ => navigator.OnOpenGameInMyTurn(gameState, step))
                .Subscribe();
            subscriptions.Add(openGame);
        }

        /// <summary>
        /// Registers a hide handler each time the popup is shown, and the handler removes itself
        /// when the popup hides.
        /// </summary>
        public virtual void ShowOutOfLivesPopup(OutOfLivesReferral referral)
        {
            outOfLivesPresenter.WhenHidden += WhenOutOfLivesHidden;
            outOfLivesPresenter.Present(referral);
        }

        private void WhenOutOfLivesHidden()
        {
            outOfLivesPresenter.WhenHidden -= WhenOutOfLivesHidden;
        }

        /// <summary>
        /// The click metric is sent before the lives check, so it is recorded even when the
        /// out-of-lives popup follows.
        /// </summary>
        private void OnCreateGameRequested()
        {
            metrics.ClickClassicGameButton(Metrics.GamesNavigationLocation.GamesTab, false);
            if (hasEnoughLivesToPlay())
            {
                BeginGameCreationScreenLoad();
            }
            else
            {
                ShowOutOfLivesPopup(OutOfLivesReferral.ClassicMode);
            }
        }

        /// <summary>
        /// Follows the same pattern as OpenGameInMyTurn: the navigation to game creation runs
        /// through ShowLoading on the large loader.
        /// </summary>
        private void BeginGameCreationScreenLoad()
        {
            IDisposable openGameCreation = Observable.ReturnUnit()
                .ShowLoading(willyLoader, _ => navigator.OnClassicGameStart())
                .Subscribe();
            subscriptions.Add(openGameCreation);
        }

        /// <summary>
        /// Pull-to-refresh path: the mini loader appears when the fetch is subscribed, and Finally
        /// hides it whether the fetch completes or fails.
        /// </summary>
        private void RefreshDashboard()
        {
            var gameView = GetView();
            IDisposable onRefreshDashboard = retrieveGames()
                .DoOnSubscribe(() => gameView.ShowMiniLoading())
                .Finally(() => gameView.HideMiniLoading())
                .Subscribe(ShowGames);

            subscriptions.Add(onRefreshDashboard);
        }

        /// <summary>
        /// Non-collapsing overload; its signature matches the Subscribe callbacks and the dock
        /// notification event.
        /// </summary>
        private void ShowGames(ICollection<GameSummary> games)
        {
            ShowGames(games, shouldCollapse: false);
        }

        /// <summary>
        /// Single render path. It filters the sections, fills the lists, toggles the create button
        /// and the empty-state image, optionally collapses, and then shows the view. Each render
        /// marks all games as seen for the badge.
        /// </summary>
        private void ShowGames(ICollection<GameSummary> games, bool shouldCollapse)
        {
            var myTurnGames = GetMyTurnGames(games);
            var theirTurnGames = GetTheirTurnGames(games);
            var pendingApprovalGames = GetPendingApprovalGames(games);
            var finishedGames = GetFinishedGames(games);
            ShowGames(myTurnGames, theirTurnGames, pendingApprovalGames, finishedGames);
            ToggleObjectsThatHideWithNumberOfGames(myTurnGames, theirTurnGames, pendingApprovalGames, finishedGames);
            CollapseGames(shouldCollapse);
            GetView().Show();
            gamesBadgeService.MarkGamesAsSeen();
        }

        /// <summary>
        /// Collapses all four sections, and only when asked to. Present passes true; the timed
        /// refresh, the manual refresh and dock updates pass false.
        /// </summary>
        private void CollapseGames(bool collapse)
        {
            if(!collapse)
                return;
            
            myTurnLayoutPresenter.Collapse();
            theirTurnLayoutPresenter.Collapse();
            pendingApprovalLayoutPresenter.Collapse();
            finishedLayoutPresenter.Collapse();
        }

        private void ShowGames(
            List<GameSummary> myTurnGames,
            List<GameSummary> theirTurnGames,
            List<GameSummary> pendingApprovalGames,
            List<GameSummary> finishedGames)
        {
            ShowMyTurnGames(myTurnGames);
            ShowTheirTurnGames(theirTurnGames);
            ShowPendingOpponentAprovalGames(pendingApprovalGames);
            ShowFinishedGames(finishedGames);
        }

        /// <summary>
        /// Newest finished games come first. A game that ended yesterday is listed above one that
        /// ended last week. The ordering reads GameEnded.Value for every game that IsFinished
        /// accepts.
        /// </summary>
        private static List<GameSummary> GetFinishedGames(IEnumerable<GameSummary> games)
        {
            var finishedGames = games.Where(game => game.IsFinished())
                .OrderByDescending(game => game.Outcome.GameEnded.Value)
                .ToList();
            return finishedGames;
        }

        /// <summary>
        /// Sorted by expiration ascending, so the invitation that expires soonest is at the top.
        /// The their-turn and my-turn sections below use the same ordering.
        /// </summary>
        private static List<GameSummary> GetPendingApprovalGames(IEnumerable<GameSummary> games)
        {
            var pendingApprovalGames = games.Where(game => game.IsPendingOpponentApproval())
                .OrderBy(game => game.ExpirationInstant)
                .ToList();
            return pendingApprovalGames;
        }

        private static List<GameSummary> GetTheirTurnGames(IEnumerable<GameSummary> games)
        {
            var theirTurnGames = games.Where(game => game.IsInOpponentTurn())
                .OrderBy(game => game.ExpirationInstant)
                .ToList();
            return theirTurnGames;
        }

        private static List<GameSummary> GetMyTurnGames(IEnumerable<GameSummary> games)
        {
            var myTurnGames = games.Where(game => game.IsInMyTurn())
                .OrderBy(game => game.ExpirationInstant)
                .ToList();
            return myTurnGames;
        }

        /// <summary>
        /// The create-game button appears only when no game is in my turn, even if other sections
        /// have entries. Willy appears only when all four sections are empty. For example, zero
        /// my-turn games and two finished games show the button but hide Willy.
        /// </summary>
        private void ToggleObjectsThatHideWithNumberOfGames(IEnumerable<GameSummary> myTurnGames,
            IEnumerable<GameSummary> theirTurnGames,
            IEnumerable<GameSummary> pendingApprovalGames,
            IEnumerable<GameSummary> finishedGames)
        {
            var view = GetView();

            var noMyTurnGames = myTurnGames.IsEmpty();
            if (noMyTurnGames)
            {
                view.ShowCrateGameButton();
            }
            else
            {
                view.HideCrateGameButton();
            }

            var emptyGamesList = noMyTurnGames
                                 && theirTurnGames.IsEmpty()
                                 && pendingApprovalGames.IsEmpty()
                                 && finishedGames.IsEmpty();
            if (emptyGamesList)
            {
                view.ShowWilly();
            }
            else
            {
                view.HideWilly();
            }
        }

        private void ShowMyTurnGames(List<GameSummary> myTurnGames)
        {
            // The time is read once per section, so every entry in the list is drawn against the
            // same moment.
            var gameViewPrefab = GetView().GetGameItemViewPrefab();
            var now = clock.NowInUTC();
            // An empty section is hidden rather than set up with no items.
            if (myTurnGames.IsEmpty())
            {
                myTurnLayoutPresenter.Hide();
            }
            else
            {
                myTurnLayoutPresenter.Setup(
                    gameViewPrefab,
                    myTurnGames,
                    (gameView, game) =>
                    {
                        gameView.ShowMyTurn(game, now);
                        // A game waiting for my approval opens the invitation popup. Any other
                        // my-turn game resumes directly through the lives check.
                        if (game.IsPendingMyApproval)
                        {
                            gameView.AddClickListener(() => { OnOpenGamePendingMyApproval(game.Id); });
                        }
                        else
                        {
                            gameView.AddClickListener(() => { OnResumeGame(game.Id); });
                        }
                    });
                myTurnLayoutPresenter.Show();
            }
        }

        private void ShowTheirTurnGames(List<GameSummary> theirTurnGames)
        {
            var gameViewPrefab = GetView().GetGameItemViewPrefab();
            var now = clock.NowInUTC();
            if (theirTurnGames.IsEmpty())
            {
                theirTurnLayoutPresenter.Hide();
            }
            else
            {
                theirTurnLayoutPresenter.Setup(
                    gameViewPrefab,
                    theirTurnGames,
                    (gameView, game) =>
                    {
                        // Their-turn entries open the read-only game view, reached through
                        // ViewGameInOpponentTurn.
                        gameView.ShowOpponentTurn(game, now);
                        gameView.AddClickListener(() => { ViewGameInOpponentTurn(game.Id); });
                    });
                theirTurnLayoutPresenter.Show();
            }
        }

        private void ShowPendingOpponentAprovalGames(List<GameSummary> pendingApprovalGames)
        {
            var gameViewPrefab = GetView().GetGameItemViewPrefab();
            var now = clock.NowInUTC();
            if (pendingApprovalGames.IsEmpty())
            {
                pendingApprovalLayoutPresenter.Hide();
            }
            else
            {
                pendingApprovalLayoutPresenter.Setup(
                    gameViewPrefab,
                    pendingApprovalGames,
                    (gameView, game) =>
                    {
                        gameView.ShowPendingApproval(game, now);
                        // A game waiting for the opponent's approval opens the same read-only view
                        // as a game in the opponent's turn.
                        gameView.AddClickListener(() => { ViewGameInOpponentTurn(game.Id); });
                    });
                pendingApprovalLayoutPresenter.Show();
            }
        }

        private void ShowFinishedGames(List<GameSummary> finishedGames)
        {
            var gameViewPrefab = GetView().GetGameItemViewPrefab();
            var now = clock.NowInUTC();
            if (finishedGames.IsEmpty())
            {
                finishedLayoutPresenter.Hide();
            }
            else
            {
                finishedLayoutPresenter.Setup(
                    gameViewPrefab,
                    finishedGames,
                    (gameView, game) =>
                    {
                        // The rematch button is drawn only when an opponent is assigned.
                        if (game.OpponentDetails.Assigned)
                        {
                            gameView.ShowFinished(game, now);
                        }
                        else
                        {
                            gameView.ShowFinishedWithoutRematchButton(game, now);
                        }

                        // The first listener opens the recap. The second starts a rematch, passing
                        // -1 as the opponent id when no opponent is assigned.
                        gameView.AddClickListener(() => { ViewRecap(game.Id); },
                            () => { OnRematchGame(game.OpponentDetails.Assigned ? game.OpponentDetails.Profile.Id : -1L); });
                    });
                finishedLayoutPresenter.Show();
            }
        }

        /// <summary>
        /// Resumes the game to get the opponent's display name for the popup. Accepting checks
        /// lives before opening the game, and OnAcceptGameInvitation then checks the resumed result
        /// again. Rejecting goes through OnRejectGameInvitation.
        /// </summary>
        public virtual void OnOpenGamePendingMyApproval(long gameId)
        {
            IDisposable clickOnGame = resumeGame(gameId)
                .Subscribe(gameResumed =>
                {
                    var username = gameResumed.GetState().OpponentDetails.Profile.DisplayName;
                    GetView().ShowGameInvitationPopup(gameId, username,
                        () =>
                        {
                            WithEnoughLivesDoActionInAGame(
                                () => { OnAcceptGameInvitation(gameResumed); },
                                OutOfLivesReferral.AcceptGame
                            );
                        }, () => { OnRejectGameInvitation(gameId); }
                    );
                });
            subscriptions.Add(clickOnGame);
        }

        /// <summary>
        /// The game state fetch runs under the large loader, and each emitted state is passed to
        /// the navigator's opponent-turn screen.
        /// </summary>
        public virtual void ViewGameInOpponentTurn(long gameId)
        {
            IDisposable viewGame = getGameState(gameId)
                .ShowLoading(willyLoader, navigator.OnOpenGameInOpponentTurn)
                .Subscribe();

            subscriptions.Add(viewGame);
        }

        /// <summary>
        /// When no summary is found, nothing is opened. The recap popup is not a first display, has
        /// rematch turned off, and does nothing on close.
        /// </summary>
        public virtual void ViewRecap(long gameId)
        {
            retrieveGameSummary(gameId)
                .Do(summary =>
                {
                    GetView().OpenEndOfGamePopup(summary, false, false, OnRematchGame, () => { });
                });
        }

        /// <summary>
        /// This method, OnResumeGame and OnRematchGame share one pattern. A local lives check first
        /// stops the request when lives run out. The returned game can still report too few lives,
        /// so OpenOrOutOfLives then either opens it or shows the popup with the same referral.
        /// </summary>
        public virtual void StartClassicGameAgainstOpponent(long opponentId)
        {
            var referral = OutOfLivesReferral.SuggestedFriends;
            if (HasNotEnoughLives(referral)) return;
            IDisposable start = createGameAgainstOpponent(opponentId)
                .Do(OpenOrOutOfLives(referral))
                .Subscribe();
            subscriptions.Add(start);
        }

        public virtual void OnResumeGame(long gameId)
        {
            var referral = OutOfLivesReferral.TakeTurn;
            if (HasNotEnoughLives(referral)) return;
            IDisposable start = resumeGame(gameId)
                .Do(OpenOrOutOfLives(referral))
                .Subscribe();
            subscriptions.Add(start);
        }

        protected virtual void OnRematchGame(long opponentId)
        {
            var referral = OutOfLivesReferral.Rematch;
            if (HasNotEnoughLives(referral)) return;
            IDisposable start = createGameAgainstOpponent(opponentId)
                .Do(OpenOrOutOfLives(referral))
                .Subscribe();
            subscriptions.Add(start);
        }

        /// <summary>
        /// Returns true after showing the out-of-lives popup, so a caller can return in one line.
        /// </summary>
        private bool HasNotEnoughLives(OutOfLivesReferral referral)
        {
            if (hasEnoughLivesToPlay()) return false;

            ShowOutOfLivesPopup(referral);
            return true;
        }

        /// <summary>
        /// Builds the handler for a returned game: a playable game opens in my turn, and a
        /// not-enough-lives result shows the popup with the given referral.
        /// </summary>
        private Action<GameInMyTurn> OpenOrOutOfLives(OutOfLivesReferral referral)
        {
            return game => game
                .IfPlayable(OpenGameInMyTurn)
                .IfNotEnoughLives(() => { ShowOutOfLivesPopup(referral); });
        }

        /// <summary>
        /// Defers the playable check to a subscription on a single-value observable, which is added
        /// to subscriptions like the other start paths.
        /// </summary>
        public virtual void OnAcceptGameInvitation(GameInMyTurn game)
        {
            IDisposable start = Observable.ReturnUnit()
                .Subscribe(unit =>
                {
                    game.IfPlayable(OpenGameInMyTurn)
                        .IfNotEnoughLives(() => { ShowOutOfLivesPopup(OutOfLivesReferral.AcceptGame); });
                });
            subscriptions.Add(start);
        }

        /// <summary>
        /// After the rejection completes, the dashboard is refetched with the mini loader so the
        /// rejected game leaves the list.
        /// </summary>
        public virtual void OnRejectGameInvitation(long gameId)
        {
            rejectGameInvitation(gameId).SubscribeToCompletion(RefreshDashboard);
        }

        /// <summary>
        /// When the view was never built, it is neither created nor hidden here, because the dock
        /// listener and view exist only after Present. The subscriptions are released in every
        /// case.
        /// </summary>
        public virtual void Hide()
        {
            if (lazyView.IsInstantiated())
            {
                UnsubscribeToNotificationsFromDock();
                GetView().Hide();
            }

            subscriptions.Dispose();
        }

        public Type GetViewType()
        {
            return typeof(UnityGamesView);
        }

        /// <summary>
        /// Runs the action only when the player has enough lives; otherwise it shows the
        /// out-of-lives popup with the given referral.
        /// </summary>
        private void WithEnoughLivesDoActionInAGame(Action doAction,
            OutOfLivesReferral outOfLivesReferral)
        {
            if (!hasEnoughLivesToPlay())
            {
                ShowOutOfLivesPopup(outOfLivesReferral);
                return;
            }

            doAction();
        }

        /// <summary>
        /// Games pushed from the dock are drawn without collapsing. Present adds this handler, and
        /// Hide removes it.
        /// </summary>
        private void SubscribeToNotificationsFromDock()
        {
            dockWidgetPresenter.OnGamesUpdatedFromNotification += ShowGames;
        }

        private void UnsubscribeToNotificationsFromDock()
        {
            dockWidgetPresenter.OnGamesUpdatedFromNotification -= ShowGames;
        }
    }
}
