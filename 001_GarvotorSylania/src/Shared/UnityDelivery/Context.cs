/*
 * Builds the whole object graph of the game's main scene inside one Unity coroutine, then hands
 * control to the login flow. Start creates infrastructure services, loads prefabs from Resources,
 * instantiates the always-present views under the canvas, and wraps the others in lazy factories
 * registered with a module loader. It wires each feature module through small adapter gateways and
 * records presenters in a shared list so they can all be hidden at once. Between stages it yields
 * a frame and raises a static progress event in steps of 0.05. Error routing and audio and
 * vibration settings are applied just before the login decision, which is deferred to the next
 * frame.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Assets.Garvotor.Sylania.Feedback;
using Garvotor.Collections;
using Garvotor.Sylania.Ads.Core.Services;
using Garvotor.Sylania.Ads.Infrastructure.Factories;
using Garvotor.Sylania.Ads.UnityDelivery;
using Garvotor.Sylania.AnotherChance.Core.Actions;
using Garvotor.Sylania.AnotherChance.Core.Domain;
using Garvotor.Sylania.AnotherChance.Infrastructure;
using Garvotor.Sylania.AnotherChance.Presentation;
using Garvotor.Sylania.AnotherChance.Presentation.Service;
using Garvotor.Sylania.AnotherChance.UnityDelivery;
using Garvotor.Sylania.AppConfiguration.Infraestructure;
using Garvotor.Sylania.AppConfiguration.Service;
using Garvotor.Sylania.AppLinks.Presentation;
using Garvotor.Sylania.AppRater;
using Garvotor.Sylania.AppSettings.Core.Domain.Services;
using Garvotor.Sylania.Authentication.Core;
using Garvotor.Sylania.Authentication.Core.Service;
using Garvotor.Sylania.Authentication.Presentation;
using Garvotor.Sylania.Authentication.UnityDelivery.Modals;
using Garvotor.Sylania.Authentication.UnityDelivery.Views;
using Garvotor.Sylania.BattleMode;
using Garvotor.Sylania.BattleMode.Infraestructure.Provider;
using Garvotor.Sylania.BattleMode.Presentation.Navigators;
using Garvotor.Sylania.BattleMode.Presentation.Widget;
using Garvotor.Sylania.BattleMode.Shared;
using Garvotor.Sylania.BattleMode.UnityDelivery;
using Garvotor.Sylania.Bingo;
using Garvotor.Sylania.Bingo.Infrastructure;
using Garvotor.Sylania.Bingo.Shared;
using Garvotor.Sylania.ClassicMode;
using Garvotor.Sylania.ClassicMode.Infrastructure.Provider;
using Garvotor.Sylania.ClassicMode.Shared;
using Garvotor.Sylania.ClassicMode.UnityDelivery.Modals;
using Garvotor.Sylania.DevelopmentTools.DebugMenu.Infrastructure;
using Garvotor.Sylania.DevelopmentTools.DebugMenu.Presentation;
using Garvotor.Sylania.DevelopmentTools.DebugMenu.UnityView;
using Garvotor.Sylania.Dock.Presentation;
using Garvotor.Sylania.Dock.UnityDelivery;
using Garvotor.Sylania.Events;
using Garvotor.Sylania.Events.Infrastructure.Providers;
using Garvotor.Sylania.Events.Shared;
using Garvotor.Sylania.Feedback.UnityDelivery;
using Garvotor.Sylania.Friends.Core.Actions;
using Garvotor.Sylania.Friends.Core.Domain;
using Garvotor.Sylania.GamesScreen.Presentation;
using Garvotor.Sylania.GamesScreen.Presentation.Navigation;
using Garvotor.Sylania.GamesScreen.Presentation.Services;
using Garvotor.Sylania.GamesScreen.UnityDelivery;
using Garvotor.Sylania.Home.Presentation;
using Garvotor.Sylania.Home.Presentation.Navigation;
using Garvotor.Sylania.Home.UnityDelivery.Views;
using Garvotor.Sylania.Integration.AnotherChance;
using Garvotor.Sylania.Integration.Authentication;
using Garvotor.Sylania.Integration.BattleMode;
using Garvotor.Sylania.Integration.Bingo;
using Garvotor.Sylania.Integration.ClassicMode;
using Garvotor.Sylania.Integration.Events;
using Garvotor.Sylania.Integration.Inventory;
using Garvotor.Sylania.Integration.Invitation;
using Garvotor.Sylania.Integration.Minishop;
using Garvotor.Sylania.Integration.Missions;
using Garvotor.Sylania.Integration.NewsFeed;
using Garvotor.Sylania.Integration.PiggyBank;
using Garvotor.Sylania.Integration.PowerUps;
using Garvotor.Sylania.Integration.PowerUps.Rules;
using Garvotor.Sylania.Integration.QuestionDisplay;
using Garvotor.Sylania.Integration.QuestionReports;
using Garvotor.Sylania.Integration.Questions;
using Garvotor.Sylania.Integration.Quests;
using Garvotor.Sylania.Integration.Shop;
using Garvotor.Sylania.Integration.StreaksMode;
using Garvotor.Sylania.Inventory.Core.Actions;
using Garvotor.Sylania.Inventory.Core.Domain;
using Garvotor.Sylania.Inventory.Core.Infrastructure;
using Garvotor.Sylania.Inventory.Core.Presentation;
using Garvotor.Sylania.Inventory.Infrastructure.Provider;
using Garvotor.Sylania.Inventory.Presentation;
using Garvotor.Sylania.Inventory.UnityDelivery.Modals;
using Garvotor.Sylania.Invitations.Presentation;
using Garvotor.Sylania.Invitations.UnityDelivery;
using Garvotor.Sylania.ItemRequest.Core.Actions;
using Garvotor.Sylania.ItemRequest.Core.Infrastructure;
using Garvotor.Sylania.ItemRequest.Presentation.Popups;
using Garvotor.Sylania.Loader.Infraestructure;
using Garvotor.Sylania.Loader.UnityDelivery;
using Garvotor.Sylania.LuckySpin.Core.Domain;
using Garvotor.Sylania.LuckySpin.Presentation;
using Garvotor.Sylania.LuckySpin.Presentation.Navigation;
using Garvotor.Sylania.LuckySpin.UnityDelivery;
using Garvotor.Sylania.Minishop.Presentation;
using Garvotor.Sylania.Minishop.UnityDelivery;
using Garvotor.Sylania.Missions;
using Garvotor.Sylania.Missions.Presentation.Navigation;
using Garvotor.Sylania.Missions.Presentation.Widget;
using Garvotor.Sylania.NewsFeed;
using Garvotor.Sylania.NewsFeed.UnityDelivery;
using Garvotor.Sylania.Notifications.Core;
using Garvotor.Sylania.Notifications.Presentation;
using Garvotor.Sylania.PiggyBank;
using Garvotor.Sylania.PiggyBank.UnityDelivery;
using Garvotor.Sylania.PlayerSettings.Core;
using Garvotor.Sylania.PlayerSettings.UnityDelivery;
using Garvotor.Sylania.PowerUps;
using Garvotor.Sylania.PowerUps.Actions;
using Garvotor.Sylania.PowerUps.Core.Domain;
using Garvotor.Sylania.Progress;
using Garvotor.Sylania.Progress.Core.Actions;
using Garvotor.Sylania.Progress.Infrastructure;
using Garvotor.Sylania.Progress.Presentation.Screen;
using Garvotor.Sylania.Progress.Presentation.Widget;
using Garvotor.Sylania.Progress.UnityDelivery.Modals;
using Garvotor.Sylania.Progress.UnityDelivery.Screen;
using Garvotor.Sylania.QuestionDisplay;
using Garvotor.Sylania.QuestionDisplayOld.Presentation;
using Garvotor.Sylania.QuestionDisplayOld.UnityDelivery;
using Garvotor.Sylania.QuestionReports;
using Garvotor.Sylania.QuestionWarehouse;
using Garvotor.Sylania.QuestionWarehouse.Core.Domain.Services;
using Garvotor.Sylania.QuestionWarehouse.Infraestructure.Provider;
using Garvotor.Sylania.Questions.Core.Domain.Services;
using Garvotor.Sylania.Quests;
using Garvotor.Sylania.Quests.Presentation;
using Garvotor.Sylania.Rating.Core.Actions;
using Garvotor.Sylania.Rating.Core.Services;
using Garvotor.Sylania.Shared.Core;
using Garvotor.Sylania.Shared.Core.Factories;
using Garvotor.Sylania.Shared.Core.Service;
using Garvotor.Sylania.Shared.Infrastructure;
using Garvotor.Sylania.Shared.Infrastructure.Provider;
using Garvotor.Sylania.Shared.Presentation;
using Garvotor.Sylania.Shared.Presentation.CollapsableLayout;
using Garvotor.Sylania.Shared.Presentation.Modals;
using Garvotor.Sylania.Shared.Presentation.Navigation;
using Garvotor.Sylania.Shared.Presentation.Toast;
using Garvotor.Sylania.Shared.Presentation.Widgets;
using Garvotor.Sylania.Shared.UnityDelivery.Modals;
using Garvotor.Sylania.Shared.UnityDelivery.Widgets.Roulette.Infrastructure;
using Garvotor.Sylania.Shared.UnityDelivery.Widgets.Tooltip;
using Garvotor.Sylania.Shop;
using Garvotor.Sylania.Shop.Core;
using Garvotor.Sylania.Shop.Infrastructure.Provider;
using Garvotor.Sylania.Social.Core;
using Garvotor.Sylania.Social.Core.Actions;
using Garvotor.Sylania.Social.Core.Domain;
using Garvotor.Sylania.Social.Infrastructure;
using Garvotor.Sylania.Social.Presentation;
using Garvotor.Sylania.Social.UnityDelivery;
using Garvotor.Sylania.Social.UnityDelivery.Views;
using Garvotor.Sylania.StreaksMode;
using Garvotor.Sylania.StreaksMode.Core;
using Garvotor.Sylania.TermsAndConditions;
using Garvotor.Sylania.TermsAndConditions.Presentation;
using Garvotor.Sylania.Tutorial.Domain;
using Garvotor.Sylania.Tutorial.Presentation;
using Garvotor.Sylania.Tutorial.Presentation.Events;
using Garvotor.Sylania.Tutorial.UnityDelivery.Views;
using Garvotor.Sylania.UserHeader.Presentation;
using Garvotor.Sylania.UserHeader.UnityDelivery;
using Garvotor.Sylania.Utils;
using Garvotor.Sylania.VideoReward.Core.Actions;
using Garvotor.Sylania.YoutubePlayer;
using Garvotor.Notifications.Domain;
using Garvotor.Translation;
using Garvotor.UnityTranslationClient;
using Functional.Maybe;
using roulette.Assets.Package.Scripts.Garvotor.Sylania.Roulettes.Core.Domain.Actions;
using roulette.Assets.Package.Scripts.Garvotor.Sylania.Roulettes.Providers;
using UniRx;
using UnityEngine;
using ProgressImagesProvider = Garvotor.Sylania.Progress.Infrastructure.Garvotor.Sylania.Progress.UnityDelivery.ProgressImagesProvider;

namespace Garvotor.Sylania.Shared.UnityDelivery
{
    /// <summary>
    /// MonoBehaviour whose Start coroutine acts as the composition root. Most objects built there
    /// live only as locals captured by the presenters and modules they are passed into. The fields
    /// keep the few pieces still needed after Start returns: the social module for shutdown, the
    /// loader that lazy views register with, and the presenter list walked by HideAllPresenters.
    /// </summary>
    public class Context : MonoBehaviour
    {
        /// <summary>
        /// Assigned partway through Start and null before then. OnApplicationQuit wraps it in a
        /// Maybe before calling Shutdown, so quitting early skips the call instead of dereferencing
        /// null. The dock, teams and ranking presenters receive this same instance after Initialize
        /// has been called on it.
        /// </summary>
        ISocialModule socialModule;

        /// <summary>
        /// Parent transform for every view this class instantiates, root transform for the
        /// navigator, and the GameObject that GetBannerDetector queries. Start reads
        /// canvas.transform directly, so the field has to be assigned in the scene before Start
        /// runs.
        /// </summary>
        [Garvotor.Sylania.DevelopmentTools.CanBeNull]
        public Canvas canvas;

        /// <summary>
        /// Scene-assigned listener that InitNewsFeedModule passes through unchanged to
        /// NewsFeedModule.Init. Nothing in this class creates or replaces it.
        /// </summary>
        [SerializeField] private BrazeNewsFeedListener brazeNewsFeedListener;
        /// <summary>
        /// Created in Start before the first CreateLazyView call. Every lazy view is added to it
        /// together with the modules that use that view. CreateLazyView dereferences this field, so
        /// any lazy view requested before that assignment would hit a null reference.
        /// </summary>
        private Sylania.Loader.Infraestructure.ModuleLoader moduleLoader;
        /// <summary>
        /// Static accumulator shared across instances. Start makes twenty IncreaseLoadProgress
        /// calls of 0.05 each, so starting from zero it ends at about 1.0. Because the field is
        /// static, a second Context in the same run would continue from the previous total rather
        /// than from zero.
        /// </summary>
        private static float LoadProgress;

        /// <summary>
        /// Filled only by CreatePresenter. HideAllPresenters walks it at call time, so it hides
        /// every presenter registered up to that moment. The ConstructionHideableContext handed to
        /// the navigator at the end of Start is built from this same list object.
        /// </summary>
        private readonly List<Hideable> hideablePresenters = new List<Hideable>();

        /// <summary>
        /// Unity runs this as a coroutine because it returns IEnumerator. Each yield of
        /// IncreaseLoadProgress suspends until the end of the current frame, which lets the loading
        /// screen redraw between construction stages. Step order matters throughout: services are
        /// registered with providers before they are requested, the module loader exists before any
        /// lazy view, and each feature module's Init runs before its question presenter is fetched.
        /// </summary>
        IEnumerator Start()
        {
            // Closes the 'Main Scene' watch and opens 'Context', which the last lines of Start
            // close. The numbered 'Infraestructure', 'Views', 'Lazy Views' and 'Presenters'
            // watches nest inside it, so their timings add up to the whole construction.
            TimeLogger.StopWatch("Main Scene", true);
            TimeLogger.StartWatch("Context");

            TimeLogger.StartWatch("Infraestructure");

            TimeLogger.StartWatch("Infraestructure 1");
            // Metrics is created first because TrackLowMemoryEvents subscribes to it immediately.
            // The same instance is later passed as event logger, revenue event logger and metrics
            // sink to most modules and presenters.
            var metrics = InfrastructureFactory.Metrics();
            TrackLowMemoryEvents(metrics);

            // Initializes the translator here, but the instance is fetched from TranslatorProvider
            // only after the first frame yield. Every view, modal and presenter that needs text
            // shares that one fetched instance.
            InfrastructureFactory.InitializeTranslator();
            var featureChecker = InfrastructureFactory.FeatureChecker();
            var soundPlayer = UnityInfrastructureFactory.SoundPlayer();
            var musicPlayer = new MusicPlayer();
            
            // Groups the sound player and the music player so that ApplySoundSettings can apply
            // the stored Sound and Music toggles separately at the end of Start. The settings
            // widgets receive the same toggler.
            var audioToggler = new AudioToggler(
                soundPlayer,
                musicPlayer
            );
            
            var settingsRepository = InfrastructureFactory.SettingsRepository();

            // Taken from a component on the canvas GameObject. The same detector is passed to the
            // interstitial, banner and rewarded video entry points and to the battle, bingo and
            // streaks modules. Its StartShowing call waits until OnFinishedLoading, after the
            // login decision.
            var bannerDetector = GetBannerDetector();

            var abtestingService = SharedServicesProvider.ProvideABTestingService();

            // Shop gating combines the remote feature checker with the A/B testing service. The
            // quests and news feed checkers built later draw on the same abtestingService.
            ShopFeatureCheckerGateway shopFeatureChecker = new ShopFeatureCheckerGateway(featureChecker, abtestingService);
            
            // The background spinner prefab is loaded before the first yield so the spinner can be
            // instantiated right after it, ahead of the infrastructure and view work it is later
            // passed into.
            var spinnerPrefab = LoadPrefab<BackgroundSpinnerLoaderView>();
            yield return IncreaseLoadProgress();
            
            BackgroundSpinnerLoaderView spinnerLoader = Instantiate(spinnerPrefab);

            var translator = TranslatorProvider.GetTranslator();

            var clock = InfrastructureFactory.Clock();
            // The setter runs before ProvideInventoryService on the next line. The service
            // returned there is then shared with the shop, the features service, the minishop, the
            // user header, the app rater and the power-up gateways.
            InventoryServicesProvider.SetInventoryService(clock);
            var inventoryService = InventoryServicesProvider.ProvideInventoryService();

            // The add, check and subtract currency actions are each obtained once and reused by
            // the shop, events, piggy bank, missions, progress, streaks and item request code
            // below. Balance changes made through any of them therefore go through the same action
            // instances.
            var addCurrency = InventoryActionProvider.ProvideAddCurrency();
            var hasEnoughCurrency = InventoryActionProvider.ProvideHasEnoughCurrency();
            // Shared channel for exceptions. The action provider, the shop and most feature
            // modules receive it. Only SubscribeToErrors, near the end of Start, attaches the
            // handler that shows alerts and reports errors.
            var errorSubject = SharedServicesProvider.ProvideErrorPublisher();
            var playerDetails = InfrastructureFactory.PlayerDetails();

            TimeLogger.StopWatch("Infraestructure 1", false);

            TimeLogger.StartWatch("Infraestructure 2");
            var inventoryGateway = InfrastructureFactory.InventoryGateway();
            var settingsGateway = InfrastructureFactory.SettingsGateway();
            var friendsGateway = InfrastructureFactory.FriendsGateway();
            var luckySpinGateway = InfrastructureFactory.LuckySpinGateway();
            var authenticationGateway = InfrastructureFactory.AuthenticationGateway();
            var progressGateway = InfrastructureFactory.ProgressGateway();
            var invitationGateway = InfrastructureFactory.InvitationGateway();
            var rewardGateway = InfrastructureFactory.RewardGateway();
            var eloRatingGateway = InfrastructureFactory.EloRatingGateway();
            TimeLogger.StopWatch("Infraestructure 2", false);
            TimeLogger.StartWatch("Infraestructure 3");
            var minishopGateway = InfrastructureFactory.MinishopGateway();
            var appSettingsService = InfrastructureFactory.AppSettingsService();
            var anotherChanceUsesByGoldRepository = InfrastructureFactory.AnotherChanceUsesByGoldRepository();
            // Consumables sit behind one repository wrapping a UnityStocksRepository. This
            // instance is shared by the battle, bingo, streaks and classic modes and by the
            // another chance adapter.
            var consumablesRepository = new ConsumablesRepository(new UnityStocksRepository());
            var pushNotifications = InfrastructureFactory.PushNotifications();
            // Built from a new Notificator and the translator, then shared by the lives refill
            // service and the item request starter. Both therefore schedule local notifications
            // through the same service.
            var innerLocalNotificationsService = new LocalNotificationsService(Notificator.New(), translator);
            var errorReporter = InfrastructureFactory.ErrorReporter();
            TimeLogger.StopWatch("Infraestructure 3", false);
            TimeLogger.StartWatch("Infraestructure 4");
            var streaksGameRepository = new StreaksGameRepository();
            yield return IncreaseLoadProgress();

            // A translation lookup that misses raises this handler, which forwards the key to the
            // error reporter through OnTranslationKeyNotFound. The lambda captures errorReporter,
            // so the reporter stays reachable for as long as the translator holds the handler.
            translator.OnKeyNotFound += (key) => OnTranslationKeyNotFound(key, errorReporter);
            // Created without its synchronizeLives action. The action provider built later takes
            // this service as an argument, and near the end of Start the field is set from that
            // provider's SynchronizeLives. This two-step wiring closes the cycle once both objects
            // exist.
            var livesRefillService = new LivesRefillService(innerLocalNotificationsService, translator);
            // Registered with the inventory provider before ProvideSubstractCurrency on the next
            // line, keeping the set-then-provide order used for the inventory service above.
            InventoryServicesProvider.SetLivesRefillService(livesRefillService);
            var substractCurrency = InventoryActionProvider.ProvideSubstractCurrency();
            yield return IncreaseLoadProgress();
            
            var teamsAuthenticator = new SocialModuleAuthenticator();
            var sessionStore = InfrastructureFactory.SessionStore();
            // Team authentication combines the social module authenticator with session storage,
            // player details and metrics. The shared authentication service below receives it.
            var teamsAuthenticationService = new TeamsAuthenticationService(teamsAuthenticator, sessionStore, playerDetails, metrics);
            TimeLogger.StopWatch("Infraestructure 4", false);
            TimeLogger.StartWatch("Infraestructure 5");
            // Backed by a LocalProgressRepository. The same instance is passed to the action
            // provider and to ProgressModule.Init, so both hold one progress presenter service.
            var progressPresenterService = new ProgressPresenterService(new LocalProgressRepository());
            var gamesBadgeService = new GamesBadgeService();
            GameLanguageService gameLanguageService = InfrastructureFactory.GameLanguageService();
            yield return IncreaseLoadProgress();

            var localLevelResourceLoader = new Progress.Infrastructure.LevelImageLoading.LocalLevelResourceLoader();
            var remoteLevelResourceLoader = new Progress.Infrastructure.LevelImageLoading.RemoteLevelResourceLoader();

            // Combines a local and a remote resource loader. The configuration from
            // SelectLoaderConfiguration, which depends on the remote progress image feature flag,
            // is the third argument.
            var levelImageLoader = new Progress.Infrastructure.LevelImageLoading.LevelImageLoader(
                localLevelResourceLoader,
                remoteLevelResourceLoader,
                SelectLoaderConfiguration(featureChecker)
            );

            // Two image providers share one level image loader and differ only in their first
            // constructor argument. The widget provider goes to the progress module's widget side.
            // The collection provider goes to the character modal, the progress screen and the
            // collection items.
            var imageProviderForWidget = new ProgressImagesProvider(1, levelImageLoader);
            var collectionImagesProvider = new ProgressImagesProvider(3, levelImageLoader);

            // Each provider becomes the other's source provider, forming a two-way link. Both
            // objects must exist before either setter can run, which is why the two calls follow
            // both constructors.
            imageProviderForWidget.SetSourceProvider(collectionImagesProvider);
            collectionImagesProvider.SetSourceProvider(imageProviderForWidget);

            var tutorialService = InfrastructureFactory.TutorialService();
            
            TimeLogger.StopWatch("Infraestructure 5", false);
            TimeLogger.StopWatch("Infraestructure", false);
            yield return IncreaseLoadProgress();

            TimeLogger.StartWatch("Views");
            // View prefabs are loaded with yields in between so the work spreads across several
            // frames. Each load is also timed under its prefab name by LoadPrefabByName.
            var homePrefab = LoadPrefab<UnityHomeView>();
            yield return IncreaseLoadProgress();
            
            var spinnerForegroundPrefab = LoadPrefab<ForegroundSpinnerLoaderView>();
            yield return IncreaseLoadProgress();
            
            var willyLoaderPrefab = LoadPrefab<WillyLoaderView>();
            yield return IncreaseLoadProgress();
            
            var generalModalPrefab = LoadPrefab<ModalWidget>();
            var dockWidgetPrefab = LoadPrefab<UnityDockWidget>();

            var userHeaderViewPrefab = LoadPrefab<UnityUserHeaderView>();
            yield return IncreaseLoadProgress();
            
            var globalPopupContainerPrefab = LoadPrefab<SocialModulePopupContainer>();
            var tooltipViewPrefab = LoadPrefab<TooltipView>();
            yield return IncreaseLoadProgress();

            var flyingMessagePrefab = LoadPrefab<FlyingMessage>();
            var socialMatchTooltipWidgetPrefab = LoadPrefab<UnitySocialMatchTooltipWidget>();

            // Instantiated eagerly under the canvas through this class's Instantiate overload. The
            // header view is attached to the home view right away because both exist as single
            // instances from this point on.
            var userHeaderView = Instantiate(userHeaderViewPrefab);
            var homeView = Instantiate(homePrefab);
            homeView.SetHeaderWidget(userHeaderView);

            // The tutorial view exists only while the tutorial is unfinished. When it is complete
            // the Maybe stays Nothing, and every MaybeSideEffects.Do on it below does nothing.
            // That covers the SetView calls in the lazy view callbacks and the creation of the
            // tutorial presenter.
            Maybe<UnityTutorialView> maybeTutorialView = Maybe<UnityTutorialView>.Nothing;
            if (!tutorialService.IsTutorialCompleted())
            {
                var tutorialView = Instantiate(LoadPrefab<UnityTutorialView>());
                maybeTutorialView = tutorialView.ToMaybe();
            }

            // SetUp runs before SetView, so the tutorial view has its translator and feature
            // checker before the home view is attached to it.
            MaybeSideEffects.Do(maybeTutorialView, tutorialView => tutorialView.SetUp(translator, featureChecker));
            MaybeSideEffects.Do(maybeTutorialView, tutorialView => tutorialView.SetView(homeView));

            var dockView = Instantiate(dockWidgetPrefab);
            var willyLoader = Instantiate(willyLoaderPrefab);
            var generalModalWidget = Instantiate(generalModalPrefab);
            var spinnerLoaderForeground = Instantiate(spinnerForegroundPrefab);
            var globalInvitationsContainer = Instantiate(globalPopupContainerPrefab);
            var flyingMessage = Instantiate(flyingMessagePrefab);
            var socialMatchTooltipWidget = Instantiate(socialMatchTooltipWidgetPrefab);
            var tooltipView = Instantiate(tooltipViewPrefab);

            // The tooltip view and the translator are registered with a static provider, so
            // tooltip code elsewhere can reach them through TooltipViewProvider instead of through
            // constructor arguments.
            TooltipViewProvider.Init(tooltipView, translator);
            TimeLogger.StopWatch("Views", false);
            yield return IncreaseLoadProgress();
            TimeLogger.StartWatch("Lazy Views");

            // Built with the foreground spinner and stored in the field before the first
            // CreateLazyView call, which registers every lazy view with this loader.
            moduleLoader = new Sylania.Loader.Infraestructure.ModuleLoader(spinnerLoaderForeground);

            // The old question view is created eagerly rather than lazily. Battle, bingo, classic
            // and streaks modes all receive this one instance, and the tutorial view is pointed at
            // it as well.
            var questionView = Instantiate(LoadPrefab<Garvotor.Sylania.QuestionDisplayOld.UnityDelivery.UnityQuestionView>());
            questionView.Setup(soundPlayer);

            MaybeSideEffects.Do(maybeTutorialView, tutorialView => tutorialView.SetView(questionView));

            // None of these views is instantiated here. Each factory holds an instantiation
            // callback and an optional post-instantiate action, such as handing the translator to
            // the teams view or the translator and sound player to the games view. NoModule tags a
            // view with an empty module list.
            var landingViewFactory = CreateLazyView<LandingView>(NoModule());
            var termsAndConditionsFactory = CreateLazyView<UnityTermsAndConditionsWidget>(NoModule());
            var accessViewFactory = CreateLazyView<AuthenticationView>(NoModule());
            var teamsViewFactory = CreateLazyView<TeamsView>(NoModule(), view => { view.Setup(translator); });
            var battleListFactory = CreateLazyView<UnityGamesView>(NoModule(), view => { view.Setup(translator, soundPlayer); });
            var collectionsFactory = CreateLazyView<UnityCollectionsView>(NoModule());
            var minishopBuyModalFactory = CreateLazyView<MinishopBuyModal>(NoModule());
            // The language selection and another chance modals are tagged with the Classic,
            // Streaks and Battle modules in the loader. Most other lazy views in this block are
            // tagged with an empty list.
            var languageSelectionFactory = CreateLazyView<UnityLanguageSelectionModal>(new Module[]
                {Module.Classic, Module.Streaks, Module.Battle});
            // When this modal is created, the callback also hands it to the tutorial view if one
            // exists. The check happens at instantiation time, so a completed tutorial simply
            // skips it.
            var anotherChanceModalFactory = CreateLazyView<AnotherChanceModal>(new Module[]
            {
                Module.Classic, Module.Streaks, Module.Battle
            }, modal =>
            {
                MaybeSideEffects.Do(maybeTutorialView,
                    tutorialView => tutorialView.SetView(modal));
            });
            var livesOutOfModalFactory = CreateLazyView<OutOfLivesModal>(NoModule());
            var congratulationsModalFactory = CreateLazyView<ProgressCongratulationsModal>(NoModule());
            // On creation, the character modal is set up with the collection image provider and
            // offered to the tutorial view. The progress module and the collection items share
            // this one lazy factory.
            var characterModalFactory = CreateLazyView<ProgressCharacterModal>(NoModule(), progressCharacter =>
            {
                progressCharacter.Setup(collectionImagesProvider);
                MaybeSideEffects.Do(maybeTutorialView,
                    tutorialView => tutorialView.SetView(progressCharacter));
            });
            
            // The new game popup is offered to the tutorial view when it is instantiated, in the
            // same way as the home view, question view and other modals.
            var newGamePopupFactory = CreateLazyView<UnityNewGamePopupView>(NoModule(), newGamePopupView =>
            {
                MaybeSideEffects.Do(maybeTutorialView,
                    tutorialView => tutorialView.SetView(newGamePopupView));
            });

            var invitationPopUpFactory = CreateLazyView<UnityInvitationPopUpView>(NoModule());
            var guestInviteFactory = CreateLazyView<UnityGuestInvitationView>(NoModule());
            var settingsViewFactory = CreateLazyView<Garvotor.Sylania.PlayerSettings.UnityDelivery.Views.SettingsModal>(NoModule());
            
            var luckySpinViewFactory = CreateLazyView<LuckySpinView>(NoModule());

            TimeLogger.StopWatch("Lazy Views", false);

            // Country and account settings actions are built from local repositories, the settings
            // gateway and the translator. They feed the settings widgets factory further down.
            var localSettingsCache = new RemoteSettingsCache();
            var localCountryRepository = new CountryRepository();
            var localCountryCodesRepository = new CountryCodesRepository();
            var retrieveCountries =
                new Garvotor.Sylania.PlayerSettings.Core.Actions.RetrieveCountries(localCountryCodesRepository,
                    new Garvotor.Sylania.PlayerSettings.Core.Actions.RetrieveCountryNames(translator));
            var saveUserAccountSettings =
                new Garvotor.Sylania.PlayerSettings.Core.Actions.SaveUserAccountSettings(settingsGateway,
                    localCountryRepository, errorSubject);
            // Receives the module loader, the canvas transform and a prefab mapper. Most feature
            // navigators below wrap this instance. Its HideableContext is assigned only at the end
            // of Start, after every presenter has been registered.
            var navigator = new Navigator(moduleLoader, canvas.transform, new PrefabsMapper());
            var localPersistence = SharedServicesProvider.ProvideLocalPersistence();
            var featuresService = InfrastructureFactory.FeaturesService(inventoryService);
            // The shop module is built before the action provider. Its badge notifier later drives
            // the dock badge counter. The shop service and shop navigator used elsewhere are
            // fetched afterwards from static providers rather than read from this object.
            var shopModule = InitShopModule(metrics, metrics, spinnerLoader, spinnerLoaderForeground, translator,
                inventoryService, errorSubject, shopFeatureChecker, navigator, addCurrency, clock, localPersistence,
                hasEnoughCurrency, featuresService, substractCurrency, SharedServicesProvider.ProvideAppConfigService(),
                playerDetails);
            var interstitialService = AdsFactory.CreateClassicInterstitialAdsEntryPoint(bannerDetector);
            
            // Two progress steps in a row advance the shared load value by 0.1 here, from 0.55 to
            // 0.65 when counting from zero.
            yield return IncreaseLoadProgress();
            yield return IncreaseLoadProgress();
            
            // Banner ads are configured now, but the detector is told to start showing only when
            // OnFinishedLoading runs after login resolves.
            AdsFactory.CreateBannerAdsEntryPoint(bannerDetector, featureChecker, metrics);
            
            var firebaseDynamicLinks = InfrastructureFactory.FirebaseDynamicLinks();
            var customUrlDynamicLinks = InfrastructureFactory.CustomUrlDynamicLinks();
            var appConfigService = AppConfigServiceFactory.AppConfigService();

            // One policy instance goes to both LuckySpinService and LuckySpinPresenter, so both
            // work with the same configured spin count.
            var luckySpinAvailableSpinsPolicy = GetLuckySpinAvailableSpinsPolicy(appConfigService);
            var luckySpinService =
                new Garvotor.Sylania.LuckySpin.Core.Domain.LuckySpinService(
                    luckySpinGateway,
                    luckySpinAvailableSpinsPolicy,
                    errorSubject);

            TimeLogger.StartWatch("Presenters");
            TimeLogger.StartWatch("Presenters 1");

            var eloRatingRepository = InfrastructureFactory.EloRatingRepository();
            // The Elo rating service is used by the action provider, the battle module's rating
            // gateway and the user header.
            var eloRatingService = new EloRatingService(eloRatingRepository, playerDetails, metrics);

            var friendsService =
                SharedServicesProvider.ProvideFriendsService(clock, friendsGateway);

            var authenticationFeatureChecker =
                new Garvotor.Sylania.Integration.Authentication.AuthenticationFeatureCheckerModuleGateway(
                    featureChecker);

            // Combines the friends gateway, team authentication, dynamic links and a feature
            // checker. It receives the Deeplinking instance later through SetDeepLinking, and
            // InitGame uses it to decide between home and landing.
            var authenticationService = SharedServicesProvider.ProvideAuthenticationService(
                friendsGateway,
                teamsAuthenticationService,
                clock,
                firebaseDynamicLinks,
                authenticationFeatureChecker);

            // Gathers gateways, repositories and services into one source of use-case actions.
            // Most later wiring asks it for actions such as Login, RetrieveLuckySpin or
            // PowerUpService rather than constructing them.
            var actionProvider = new Garvotor.Sylania.Shared.Core.ActionProvider(
                authenticationGateway,
                inventoryGateway,
                playerDetails,
                pushNotifications,
                settingsRepository,
                settingsGateway,
                minishopGateway,
                metrics, errorSubject,
                featureChecker,
                progressPresenterService,
                progressGateway,
                livesRefillService,
                appSettingsService,
                consumablesRepository,
                inventoryService,
                localCountryRepository,
                localCountryCodesRepository,
                localSettingsCache,
                errorSubject,
                invitationGateway,
                eloRatingGateway,
                rewardGateway,
                luckySpinService,
                eloRatingService,
                friendsService,
                authenticationService,
                addCurrency,
                hasEnoughCurrency
            );

            var shopService = ShopServicesProvider.ProvideShopService();

            var shopNavigator = ShopConfigurationProvider.ProvideShopNavigator();

            var battleFeatureChecker = new BattleFeatureCheckerModuleGateway(featureChecker);
            // This navigator serves the battle button widget and the dynamic links handlers.
            // InitBattleModeModule builds a separate BattleNavigator from the same navigator and
            // music player for the module itself.
            var battleNavigator = new BattleNavigator(navigator, musicPlayer, battleFeatureChecker);

            var retrieveAccountSettings =
                new Garvotor.Sylania.PlayerSettings.Core.Actions.RetrieveAccountSettings(
                    actionProvider.RetrieveUserLocation(), playerDetails);

            // Shared by the settings widgets and the social widgets, so both reach account linking
            // through the same general modal, social actions and foreground spinner.
            var linkAccountPresenterFactory = new LinkAccountPresenterFactory(generalModalWidget,
                actionProvider.CheckSocialAccount(),
                actionProvider.LinkSocialAccount(),
                playerDetails,
                actionProvider.DoSocialLogInWithFacebook(),
                translator,
                spinnerLoaderForeground);

            // Power-up locking combines global rules, a locked another chance tutorial step, with
            // one feature-disabled rule per power-up. The same locking object goes to the minishop,
            // the question display and the classic question's power-ups.
            var isPowerUpLocked =
                new Garvotor.Sylania.Integration.PowerUps.IsPowerUpLocked(GlobalPowerUpLockingRules(tutorialService),
                    SpecificByPowerUpLockingRules(featuresService), featureChecker);
            // Wraps the inventory with the locking check before counts reach the power-ups widget
            // factory. The battle, bingo, classic and streaks modes all receive that factory.
            var currencyPowerUpInventoryGateway = new CurrencyPowerUpInventoryModuleGateway(inventoryService, isPowerUpLocked);
            var powerUpsWidgetPresenterFactory =
                new PowerUpsWidgetPresenterFactory(currencyPowerUpInventoryGateway, actionProvider.PowerUpService());
            yield return IncreaseLoadProgress();

            TimeLogger.StopWatch("Presenters 1", false);
            // Built here but used only by the CollectionsPresenter at the end of Start.
            var missionsMainNavigator = new MainNavigator(navigator);
            TimeLogger.StartWatch("Presenters 2");

            // The lives counter widget factory is shared by the out-of-lives presenter and the
            // user header presenter.
            var livesCounterWidgetFactory =
                new LivesCounterWidgetFactory(actionProvider.GetCurrency(), livesRefillService,
                    actionProvider.SynchronizeInventory(), translator);

            var payForLivesPresenter = new PayToRefillLivesPresenterService(appSettingsService,
                hasEnoughCurrency, actionProvider.PayToRefillLives());

            var settingsNavigator = new Garvotor.Sylania.PlayerSettings.Presentation.Navigation.SettingsNavigator(navigator);
            var settingsWidgetsFactory = new Garvotor.Sylania.PlayerSettings.Presentation.SettingsWidgetsFactory(
                actionProvider.SaveSettings(),
                actionProvider.ToggleSetting(),
                actionProvider.Login(),
                actionProvider.UnlinkSocialAccount(),
                playerDetails,
                audioToggler,
                generalModalWidget,
                translator,
                retrieveAccountSettings,
                saveUserAccountSettings,
                retrieveCountries,
                linkAccountPresenterFactory,
                new Garvotor.Sylania.PlayerSettings.Core.Domain.Services.UserNameValidator(),
                new Garvotor.Sylania.PlayerSettings.Core.Domain.Services.PasswordValidator(),
                spinnerLoaderForeground
            );

            var dialog = new Garvotor.Sylania.PlayerSettings.UnityDelivery.Widgets.SettingsDialog(generalModalWidget,
                translator);
            // Registered through CreatePresenter, so HideAllPresenters can hide it. The home
            // presenter receives it later.
            var settingsPresenter =
                CreatePresenter(new Garvotor.Sylania.PlayerSettings.Presentation.SettingsPresenter(settingsViewFactory,
                    settingsWidgetsFactory,
                    actionProvider.RetrieveSettings(),
                    actionProvider.Logout(), playerDetails,
                    settingsNavigator, dialog, spinnerLoaderForeground, metrics));

            var rouletteFactory =
                new Garvotor.Sylania.Shared.UnityDelivery.Widgets.Roulette.Infrastructure.RouletteFactory(soundPlayer);

            // The rewarded video service is shared by lucky spin, out of lives, classic mode and
            // both another chance paths, using the same metrics and banner detector.
            var rewardedVideoService = AdsFactory.CreateRewardedVideoService(metrics, bannerDetector);
            var retrieveLuckySpin = actionProvider.RetrieveLuckySpin();
            var claimLuckySpinPrize = actionProvider.ClaimLuckySpinPrize();
            var luckySpinNavigator = new LuckySpinNavigator(navigator, musicPlayer);

            var luckySpinRewardModal = CreateLazyView<LuckySpinRewardModal>(NoModule());
            var luckySpinAdviceModal = CreateLazyView<LuckySpinAdviceModal>(NoModule());

            var luckySpinRewardModalPresenter =
                new LuckySpinRewardModalPresenter(luckySpinRewardModal);
            var luckySpinAdviceModalPresenter =
                new LuckySpinAdviceModalPresenter(luckySpinAdviceModal);

            // The return value is not stored. The CreatePresenter entry in hideablePresenters is
            // the only reference this class keeps to the lucky spin presenter.
            CreatePresenter(new LuckySpinPresenter(luckySpinViewFactory,
                rouletteFactory,
                luckySpinNavigator,
                rewardedVideoService,
                retrieveLuckySpin,
                claimLuckySpinPrize,
                luckySpinRewardModalPresenter,
                luckySpinAdviceModalPresenter,
                metrics,
                generalModalWidget,
                luckySpinAvailableSpinsPolicy,
                translator));
            
            var trackSocialModuleEvent = new TrackSocialModuleEvent(metrics);
            // Claiming received lives and claiming contributor rewards each get a fresh gateway
            // from ItemRequestGatewayFactory.Create. Both credit the player through the shared
            // addCurrency action.
            var claimLife = new ClaimReceivedLivesAction(ItemRequestGatewayFactory.Create(), playerDetails, addCurrency);
            var claimContributorReward = new ClaimContributorRewardAction(ItemRequestGatewayFactory.Create(), playerDetails, addCurrency);
            var itemRequestStarter = new ItemRequestStarter(translator, innerLocalNotificationsService);
            
            var teamsBenefitPopupFactory = CreateLazyView<UnityTeamsBenefitPopupView>(NoModule());
            var firstTimePopupPresenter = new FirstTimePopupPresenter(teamsBenefitPopupFactory);
            var sylaniaFirstTimePopupProvider = new SylaniaFirstTimePopupProvider(firstTimePopupPresenter);

            // Uses the InternetChecker component on this same GameObject, so that component must
            // sit next to Context. Initialize is called only later, after the second presenters
            // stage.
            this.socialModule = new SocialModuleAdapter(GetComponent<Garvotor.Sylania.Social.UnityDelivery.InternetChecker>(),
                playerDetails,
                featureChecker,
                globalInvitationsContainer,
                trackSocialModuleEvent,
                claimLife,
                itemRequestStarter,
                sylaniaFirstTimePopupProvider);

            var toastPresenter = new ToastPresenter(flyingMessage);

            var tutorialEventPublisher = InfrastructureFactory.TutorialEventPublisher();
            var shopPopupGateway = new MinishopShopPopupModuleGateway(shopNavigator);

            var isPowerUpLockedGateway = new IsPowerUpLockedModuleGateway(isPowerUpLocked);
            
            // The minishop factory uses the lazy buy modal, a shop popup gateway, the
            // gold-for-power-ups exchange, and a minishop service that consults the power-up
            // locking gateway.
            var minishopWidgetPresenterFactory = new MinishopWidgetPresenterFactory(
                minishopBuyModalFactory,
                shopPopupGateway,
                actionProvider.ExchangeGoldForPowerUps(),
                InfrastructureFactory.MinishopService(inventoryService, isPowerUpLockedGateway),
                spinnerLoaderForeground,
                translator, metrics);

            var addReward = actionProvider.AddReward();

            var outOfLivesNavigator = new OutOfLivesNavigator(navigator);
            var outOfLivesShopPopupGateway = new OutOfLivesShopPopupModuleGateway(shopNavigator);
            // Shared by the battle and streaks modes, quests, missions, the new game popup, home
            // and games. Created through CreatePresenter, so it is included in HideAllPresenters.
            var outOfLivesPresenter = CreatePresenter(
                new OutOfLivesPresenter(
                    livesOutOfModalFactory,
                    outOfLivesShopPopupGateway,
                    outOfLivesNavigator,
                    livesCounterWidgetFactory,
                    livesRefillService,
                    payForLivesPresenter,
                    featureChecker,
                    metrics,
                    rewardedVideoService,
                    addReward,
                    spinnerLoaderForeground));
            // The language selection presenter feeds the game settings widget factory. The battle,
            // classic and streaks modes reuse that factory for their in-game settings.
            var languageSelectionModalPresenter = CreatePresenter(
                new Garvotor.Sylania.Shared.Presentation.Modals.LanguageSelectionModalPresenter(languageSelectionFactory,
                    gameLanguageService));
            var gameSettingsWidgetPresenterFactory =
             new Garvotor.Sylania.Shared.Presentation.Widgets.GameSettingsWidgetPresenterFactory(
                    languageSelectionModalPresenter, gameLanguageService);

            // One refreshFeatures instance is shared by the gold-only and the video-or-gold
            // another chance presenters.
            var refreshFeatures = new SynchronizeFeatures(inventoryGateway, inventoryService, errorSubject);
            var goldAnotherChancePresenter = new GoldAnotherChancePresenter(anotherChanceModalFactory,
                actionProvider.GetAnotherChancePrice(), InfrastructureFactory.TutorialEventPublisher(), metrics,
                refreshFeatures);

            // The questions module is initialized before the battle module. The battle module then
            // receives the question service, answer event publisher and answer service from
            // QuestionServiceProvider in the same call.
            InitQuestionModule(errorSubject, InfrastructureFactory.UrlResolver(), InfrastructureFactory.HttpGateway(),
                gameLanguageService, playerDetails, clock);

            // A single HasEnoughLives action is reused by battle, streaks, quests, missions, the
            // new game popup, home and games.
            var hasEnoughLives = actionProvider.HasEnoughLives();

            // Battle mode receives its dependencies here. InitBattleModeModule wraps most of them
            // in battle-specific gateways before passing them to BattleModeModule.Init.
            InitBattleModeModule(metrics, featureChecker, translator, soundPlayer, spinnerLoaderForeground, playerDetails,
                errorSubject, InfrastructureFactory.UrlResolver(), InfrastructureFactory.HttpGateway(), navigator,
                musicPlayer, tutorialEventPublisher, minishopWidgetPresenterFactory, actionProvider.SubstractCurrency(),
                gameLanguageService, actionProvider.FindPlayerEloRating(), hasEnoughLives, outOfLivesPresenter,
                eloRatingService, appConfigService, anotherChanceUsesByGoldRepository, clock,
                gameSettingsWidgetPresenterFactory, generalModalWidget, maybeTutorialView, consumablesRepository,
                questionView, actionProvider.BombPowerUp(), actionProvider.SkipPowerUp(), actionProvider.DoubleGuessPowerUp(),
                actionProvider.PowerUpsUsed(), new BattleModeShopPopupModuleGateway(shopNavigator),
                powerUpsWidgetPresenterFactory, hasEnoughCurrency, goldAnotherChancePresenter,
                Garvotor.Sylania.QuestionWarehouse.Infraestructure.Provider.QuestionServiceProvider.ProvideQuestionService(),
                Garvotor.Sylania.QuestionWarehouse.Infraestructure.Provider.QuestionServiceProvider
                    .ProvideAnswerEventPublisher(),
                Garvotor.Sylania.QuestionWarehouse.Infraestructure.Provider.QuestionServiceProvider
                    .ProvideQuestionAnswerService(),
                bannerDetector,
                battleFeatureChecker);

            // The battle question presenter is requested only after BattleModeModule.Init has run,
            // then added to the hide list.
            CreatePresenter(BattleModeModule.GetQuestionPresenter());

            var battleInvitationNavigator = new Garvotor.Sylania.Integration.Invitation.InvitationBattleModuleGateway(
                navigator, musicPlayer);

            // Built directly, not through CreatePresenter, so HideAllPresenters does not reach it.
            // The dock presenter receives it.
            var guestInvitationPresenter = new GuestInvitationPresenter(
                guestInviteFactory,
                actionProvider.AcceptInvitation(),
                actionProvider.RejectInvitation(),
                BattleModeActionProvider.ProvideRefreshBattle(),
                toastPresenter,
                translator,
                battleInvitationNavigator,
                spinnerLoader,
                willyLoader,
                metrics);

            // Unlike the guest presenter, the creator invitation presenter is registered for
            // hiding. The teams and games presenters receive it.
            var creatorInvitationPresenter = CreatePresenter(
                new CreatorInvitationPresenter(
                    invitationPopUpFactory,
                    actionProvider.WaitForCurrentInvitationResult(),
                    actionProvider.CancelInvitation(),
                    toastPresenter,
                    translator,
                    spinnerLoaderForeground,
                    willyLoader,
                    actionProvider.StartInvitation(),
                    actionProvider.FindActiveInvitation(),
                    BattleModeActionProvider.ProvideRefreshBattle(),
                    battleInvitationNavigator,
                    metrics));

            // The counter is fed by the shop badge notifier's change stream.
            var dockBadgeCounter =
                new Garvotor.Sylania.Dock.Presentation.BinaryDockBadgeCounter(shopModule.BadgeNotifier().OnChange());
            
            // Not registered through CreatePresenter, so it is outside the hide list. The home
            // presenter receives it.
            var userHeaderPresenter = new UserHeaderPresenter(
                actionProvider.GetCurrency(),
                playerDetails,
                userHeaderView,
                livesCounterWidgetFactory,
                inventoryService,
                eloRatingService,
                featureChecker);

            TimeLogger.StopWatch("Presenters 2", false);
            TimeLogger.StartWatch("Presenters 3");
            yield return IncreaseLoadProgress();

            // Called after the adapter is constructed and before the dock, teams and ranking
            // presenters are built, so they receive an already initialized module.
            socialModule.Initialize();
            yield return IncreaseLoadProgress();
            TimeLogger.StopWatch("Presenters 3", false);
            TimeLogger.StartWatch("Presenters 4");

            var rewardItemFactory = new RewardItemFactory(globalInvitationsContainer);
            var anotherChanceUseByVideoRepository = InfrastructureFactory.AnotherChanceUsesRepositoryByVideo();
            // Confirming a video-based another chance updates both the gold-use and video-use
            // repositories and reports to metrics. Cancelling touches the same two repositories.
            var confirmAnotherChanceByVideoUsed = new ConfirmAnotherChanceByVideoUsed(anotherChanceUsesByGoldRepository,
                anotherChanceUseByVideoRepository, metrics);
            var cancelAnotherChanceByVideo =
                new CancelAnotherChanceByVideo(anotherChanceUsesByGoldRepository,
                    anotherChanceUseByVideoRepository);

            var videoOrGoldAnotherChancePresenter = new VideoOrGoldAnotherChancePresenter(anotherChanceModalFactory,
                actionProvider.GetAnotherChancePrice(), rewardedVideoService, confirmAnotherChanceByVideoUsed, metrics,
                cancelAnotherChanceByVideo, tutorialEventPublisher, refreshFeatures);

            var anotherChanceFeatureChecker
                = new Garvotor.Sylania.Integration.AnotherChance.AnotherChanceFeatureCheckerModuleGateway(featureChecker);

            var anotherChanceRewardedVideoModuleGateway
                = new Garvotor.Sylania.Integration.AnotherChance.AnotherChanceRewardedVideoModuleGateway(rewardedVideoService);

            var retrieveAnotherChanceType
                = new Garvotor.Sylania.AnotherChance.Presentation.Service.RetrieveAnotherChanceType(
                    anotherChanceUseByVideoRepository,
                    anotherChanceFeatureChecker, anotherChanceRewardedVideoModuleGateway);

            // Takes the gold-only presenter, the video-or-gold presenter and
            // RetrieveAnotherChanceType. That type reads video uses, the another chance feature
            // flag and the rewarded video gateway.
            var anotherChancePresenter = new AnotherChancePresenter(goldAnotherChancePresenter,
                videoOrGoldAnotherChancePresenter,
                retrieveAnotherChanceType);
            
            // One adapter instance holds the another chance presenter, the gold-use repository,
            // the currency actions, consumables and ads. Bingo, classic and streaks each receive
            // it through their own wrapper.
            var anotherChanceAdapter = new AnotherChanceAdapter(anotherChancePresenter,
                anotherChanceUsesByGoldRepository, InfrastructureFactory.ResetAnotherChanceUses(), hasEnoughCurrency,
                substractCurrency, consumablesRepository, rewardedVideoService, featureChecker, shopNavigator, metrics);

            // Question display receives the power-up actions and the shared isPowerUpLocked,
            // wrapped in a PowerUpsModuleGateway inside InitQuestionDisplayModule.
            InitQuestionDisplayModule(soundPlayer, InfrastructureFactory.DebugToggles(),
                inventoryService,
                actionProvider.PowerUpService(), gameLanguageService, actionProvider.BombPowerUp(),
                actionProvider.DoubleGuessPowerUp(), actionProvider.ExtraTimePowerUp(), actionProvider.SkipPowerUp(),
                navigator, tutorialService, featuresService, isPowerUpLocked);

            InitQuestionReportsModule(metrics);

            var anotherChanceGateway = new BingoAnotherChanceAdapter(anotherChanceAdapter);

            var bingoFeatureCheckerAdapter = new BingoFeatureCheckerAdapter(featureChecker);

            // Bingo is initialized through an instance method because it also registers its
            // question presenter with CreatePresenter.
            InitBingoModule(navigator, gameLanguageService, appConfigService, generalModalWidget,
                InfrastructureFactory.UrlResolver(), InfrastructureFactory.HttpGateway(), willyLoader, translator,
                questionView, powerUpsWidgetPresenterFactory, spinnerLoader, actionProvider.BombPowerUp(),
                actionProvider.DoubleGuessPowerUp(), actionProvider.SkipPowerUp(), consumablesRepository,
                anotherChanceGateway, bingoFeatureCheckerAdapter, metrics, soundPlayer, featureChecker, bannerDetector);

            var eventsApplicationNavigator =
                new Garvotor.Sylania.Integration.Events.EventsApplicationNavigator(navigator);
            var eventsFeatureChecker =
                new Garvotor.Sylania.Integration.Events.EventsFeatureCheckerAdapter(featureChecker);
            
            // addCurrency is passed twice. The first copy feeds the challenge and event reward
            // wrappers, and the second feeds the ticket gift reward inside InitEventsModule.
            InitEventsModule(navigator, eventsApplicationNavigator,
                InfrastructureFactory.UrlResolver(),
                InfrastructureFactory.HttpGateway(), metrics, translator, spinnerLoader, localPersistence,
                addCurrency, hasEnoughCurrency, substractCurrency,
                playerDetails, eventsFeatureChecker, errorSubject, addCurrency, actionProvider.GetCurrency());
            
            // The category modal receives the translator when it is instantiated.
            var categoryModalFactory = CreateLazyView<CategoryModal>(new Module[1], modal => { modal.Setup(translator); });

            var classicModeShopPopupGateway = new ClassicModeShopPopupModuleGateway(shopNavigator);
            var classicModeAnotherChanceGateway = new ClassicModeAnotherChanceAdapter(anotherChanceAdapter);

            // Classic mode receives the widest set of dependencies, including the roulette
            // collection actions. InitClassicModeModule also wraps those actions in a
            // ClassicModeRoulettesCollectionModuleGateway.
            InitClassicModeModule(
                playerDetails,
                spinnerLoaderForeground,
                metrics,
                errorSubject,
                gameLanguageService,
                featureChecker,
                gameSettingsWidgetPresenterFactory,
                actionProvider.RetrieveNextLevel(),
                actionProvider.RetrieveUserProgressFromApi(),
                rouletteFactory,
                soundPlayer,
                translator,
                navigator,
                minishopWidgetPresenterFactory,
                rewardedVideoService,
                addReward,
                actionProvider.AddCrowns(),
                actionProvider.SubstractCurrency(),
                consumablesRepository,
                appSettingsService,
               Garvotor.Sylania.QuestionWarehouse.Infraestructure.Provider.QuestionServiceProvider
                   .ProvideQuestionGuessElapsedTimeService(),
                questionView,
                powerUpsWidgetPresenterFactory,
                classicModeAnotherChanceGateway,
                anotherChancePresenter,
                InfrastructureFactory.ResetAnotherChanceUses(),
                anotherChanceUsesByGoldRepository,
                interstitialService,
                tutorialEventPublisher,
                classicModeShopPopupGateway,
                Garvotor.Sylania.QuestionWarehouse.Infraestructure.Provider.QuestionServiceProvider.ProvideQuestionService(),
                actionProvider.PowerUpsUsed(),
                actionProvider.PowerUpService(),
                actionProvider.BombPowerUp(),
                actionProvider.OldExtraTimePowerUp(),
                actionProvider.SkipPowerUp(),
                actionProvider.DoubleGuessPowerUp(),
                hasEnoughCurrency,
                actionProvider.AutoAddFriendsOnPlay(),
                generalModalWidget,
                categoryModalFactory,
                tutorialService,
                maybeTutorialView,
                gamesBadgeService,
                actionProvider.GetFriends(),
                actionProvider.SearchUsers(),
                RoulettesCollectionActionProvider.ProvideGetActiveRoulette(),
                RoulettesCollectionActionProvider.ProvideGetNextRoulette(),
                RoulettesCollectionActionProvider.ProvideMarkActiveRoulette(),
                RoulettesCollectionActionProvider.ProvideGetRoulettes());

            TimeLogger.StopWatch("Presenters 4", false);
            yield return IncreaseLoadProgress();
            TimeLogger.StartWatch("Presenters 5");
            // The piggy bank button widget comes from the home view, which must already exist at
            // this point. The module built next drives that widget.
            var piggyBankButtonWidget = homeView.GetPiggyBankButtonWidget();

            var piggyBankModule =
                InitPiggyBankModule(
                    actionProvider,
                    navigator,
                    piggyBankButtonWidget,
                    metrics,
                    featureChecker,
                    errorSubject,
                    addCurrency);

            var battleButtonWidgetPresenterFactory = new BattleButtonWidgetPresenterFactory(featureChecker,
                willyLoader, battleNavigator, BattleModeActionProvider.ProvideRefreshBattle(),
                BattleModeActionProvider.ProvideRefreshBattleWithCache(), soundPlayer, translator, metrics);
            TimeLogger.StopWatch("Presenters 5", false);

            TimeLogger.StartWatch("Presenters 6");

            var homeNavigator = new Garvotor.Sylania.Home.Presentation.Navigation.HomeNavigator(
                navigator, metrics, featureChecker);
            // The app rater reads the crown count through a lambda, so each check sees the
            // inventory value at that moment rather than a value fixed here.
            var appRater = new Garvotor.Sylania.AppRater.SylaniaAppRater(
                Garvotor.Sylania.AppRater.AppRaterFactory.Create(translator),
                playerDetails,
                featureChecker,
                appConfigService,
                () => inventoryService.Get(Currency.Crowns));

            // The progress module receives both image providers, both lazy progress modals and the
            // home progress animation.
            InitProgressModule(
                imageProviderForWidget,
                collectionImagesProvider,
                characterModalFactory,
                congratulationsModalFactory,
                progressPresenterService,
                actionProvider.GetAdvanceStage(),
                actionProvider.RetrieveUserProgressWithCache(),
                actionProvider.RetrieveStages(),
                addCurrency,
                metrics,
                appSettingsService,
                inventoryService,
                tutorialEventPublisher,
                homeNavigator,
                UnityInfrastructureFactory.HomeProgressAnimation(),
                spinnerLoader
            );

            var socialWidgetPresenterFactory = new SocialWidgetPresenterFactory(
                linkAccountPresenterFactory,
                socialMatchTooltipWidget,
                actionProvider.GetFriends(),
                playerDetails,
                firebaseDynamicLinks,
                featureChecker,
                translator,
                spinnerLoader,
                metrics);

            var collapsibleLayoutPresenterFactory = new CollapsibleLayoutPresenterFactory();
            var dockWidgetNavigator = new Garvotor.Sylania.Dock.Presentation.DockWidgetNavigator(navigator, shopNavigator);
            
            // The dock presenter is shared by teams, ranking, home and games, so it is created
            // before any of them.
            var dockWidgetPresenter = CreatePresenter(
                new Garvotor.Sylania.Dock.Presentation.DockWidgetPresenter(playerDetails,
                    ClassicModeActionProvider.ProvideRetrieveGames(),
                    dockView,
                    dockWidgetNavigator,
                    gamesBadgeService,
                    pushNotifications.ForegroundNotifications(),
                    generalModalWidget,
                    translator,
                    featureChecker,
                    metrics,
                    actionProvider.FindActiveInvitation(),
                    actionProvider.CancelInvitation(),
                    guestInvitationPresenter,
                    dockBadgeCounter,
                    socialModule));

            CreatePresenter(
               new Garvotor.Sylania.Social.Presentation.TeamsPresenter(
                   teamsViewFactory,
                   dockWidgetPresenter,
                   inventoryService,
                   itemRequestStarter,
                   rewardItemFactory,
                   socialModule,
                   claimContributorReward,
                   creatorInvitationPresenter));

            // The ranking view receives the global invitations container when it is instantiated.
            var rankingViewFactory = CreateLazyView<RankingView>(NoModule(), view => { view.Setup(globalInvitationsContainer); });
            
            CreatePresenter(
                new Garvotor.Sylania.Social.Presentation.RankingPresenter(
                    rankingViewFactory,
                    socialModule,
                    actionProvider.RetrieveUserLocation(),
                    dockWidgetPresenter,
                    spinnerLoader));

            // Built after the out-of-lives presenter and the battle button factory, which it
            // depends on. Quests, missions and home reuse it.
            var newGamePopupPresenter = CreatePresenter(new NewGamePopupPresenter(
                newGamePopupFactory,
                outOfLivesPresenter,
                hasEnoughLives,
                battleButtonWidgetPresenterFactory,
                homeNavigator,
                tutorialEventPublisher,
                willyLoader,
                metrics));
            var luckySpinWidgetPresenterFactory
                = new LuckySpinWidgetPresenterFactory(featureChecker, luckySpinNavigator,
                    actionProvider.RetrieveLuckySpin(), toastPresenter, translator, metrics);

            // One object serves two shapes. Quests receive its Check method as a Func<bool>, while
            // missions receive the object itself as their tutorial gateway.
            var tutorialHomeStepsCompleted = new TutorialHomeStepsCompleted(tutorialService);

            var missionButtonWidget = homeView.GetMissionButtonWidget();
            var questsButtonWidget = homeView.GetQuestsButtonWidget();

            // Quests gating draws on the feature checker and A/B tests. Missions also receive this
            // checker through MissionsFeatureChecker.
            var questsFeatureChecker = new QuestsFeatureChecker(featureChecker, abtestingService);

            var questsModule = InitQuestsModule(questsButtonWidget, questsFeatureChecker, navigator, translator,
                willyLoader, hasEnoughLives, outOfLivesPresenter,
                newGamePopupPresenter, metrics, localPersistence,
                tutorialHomeStepsCompleted.Check, luckySpinNavigator);

            var addTicketsGateway = new MissionsAddTickets(addCurrency);
            var missionsModule = InitMissionsModule(actionProvider, navigator, metrics,
                spinnerLoader, translator, soundPlayer,
                errorSubject, featureChecker, willyLoader, hasEnoughLives, outOfLivesPresenter,
                newGamePopupPresenter, tutorialHomeStepsCompleted, missionButtonWidget, questsFeatureChecker,
                luckySpinNavigator, addTicketsGateway);

            // The home presenter gathers the dock, header, out-of-lives, settings, new game, lucky
            // spin, piggy bank, missions and quests pieces built above, plus promo offers and
            // event user property logging.
            CreatePresenter(
                new Garvotor.Sylania.Home.Presentation.HomePresenter(
                    ClassicModeActionProvider.ProvideRetrieveGames(),
                    ClassicModeActionProvider.ProvideResumeGameIfPending(),
                    hasEnoughLives,
                    featureChecker,
                    homeView,
                    dockWidgetPresenter,
                    userHeaderPresenter,
                    outOfLivesPresenter,
                    homeNavigator,
                    actionProvider.SynchronizeInventory(),
                    actionProvider.FindPlayerEloRating(),
                    AdsFactory.VipPassSubscriptionChecker(),
                    musicPlayer,
                    spinnerLoaderForeground,
                    tutorialEventPublisher,
                    settingsPresenter,
                    newGamePopupPresenter,
                    luckySpinWidgetPresenterFactory,
                    appRater,
                    piggyBankModule,
                    missionsModule,
                    questsModule,
                    EventsConfigurationProvider.ProvideEventUserPropertyLogger(),
                    ShopPresenterProvider.ProvidePromoOfferModule()
                ));

            var gamesNavigator = new GamesNavigator(navigator);
            CreatePresenter(
                new GamesPresenter(
                    ClassicModeActionProvider.ProvideRetrieveGames(),
                    ClassicModeActionProvider.ProvideResumeGame(),
                    ClassicModeActionProvider.RetrieveGameSummary(),
                    ClassicModeActionProvider.ProvideGetGameState(),
                    ClassicModeActionProvider.ProvideRejectGameInvitation(),
                    ClassicModeActionProvider.ProvideCreateGameAgainstOpponent(),
                    hasEnoughLives,
                    creatorInvitationPresenter,
                    ClassicModeServiceProvider.ProvideGameSummariesRepository(),
                    gamesBadgeService,
                    ClassicModeActionProvider.ProvideCrownLimitPolicy(),
                    battleListFactory,
                    dockWidgetPresenter,
                    collapsibleLayoutPresenterFactory,
                    socialWidgetPresenterFactory,
                    outOfLivesPresenter,
                    gamesNavigator,
                    spinnerLoader,
                    willyLoader,
                    clock,
                    AdsFactory.VipPassSubscriptionChecker(),
                    metrics));

            TimeLogger.StopWatch("Presenters 6", false);
            yield return IncreaseLoadProgress();
            TimeLogger.StartWatch("Presenters 7");

            // The classic question presenter is requested only after ClassicModeModule.Init has
            // run.
            CreatePresenter(ClassicModeModule.GetQuestionPresenter());

            var registrationModal = new RegistrationModal(generalModalWidget, translator);
            var authenticationNavigator = new AuthenticationNavigator(navigator);
            CreatePresenter(new AuthenticationPresenter(
                actionProvider.Login(),
                actionProvider.RegisterEmailUser(),
                actionProvider.ResetPassword(),
                accessViewFactory,
                spinnerLoaderForeground,
                registrationModal,
                metrics,
                authenticationNavigator,
                actionProvider.DoSocialLogInWithFacebook()));
            var landingNavigator = new LandingNavigator(navigator);
            TimeLogger.StopWatch("Presenters 7", false);
            TimeLogger.StartWatch("Presenters 8");

            var applicationLanguage = InfrastructureFactory.ApplicationLanguage();
            var termsAndConditionsModalPresenter = new TermsAndConditionsModalPresenter(termsAndConditionsFactory,
                playerDetails, actionProvider.IsEuropeanUnionMember(), metrics);
            // The landing presenter is kept in a local because the debug canvas receives it later.
            var landingPresenter = CreatePresenter(new LandingPresenter(
                termsAndConditionsModalPresenter,
                actionProvider.DoSocialLogInWithFacebook(),
                landingViewFactory,
                spinnerLoaderForeground,
                metrics,
                landingNavigator,
                applicationLanguage));
            // Receives HideAllPresenters as a delegate, so the alert can hide every registered
            // presenter without holding the list itself.
            var apiErrorAlert = new ApiErrorAlert(generalModalWidget, HideAllPresenters, translator,
                authenticationNavigator, playerDetails);
            TimeLogger.StopWatch("Presenters 8", false);
            TimeLogger.StartWatch("Presenters 9");

            var deeplinkingNavigator = new DeeplinkingNavigator(navigator);
            var deeplinking = new Deeplinking(pushNotifications,
                ClassicModeActionProvider.ProvideRetrieveGames(),
                ClassicModeActionProvider.ProvideResumeGame(),
                ClassicModeActionProvider.RetrieveGameSummary(),
                actionProvider.SynchronizeInventory(),
                musicPlayer,
                spinnerLoaderForeground,
                deeplinkingNavigator);
            // The authentication service was built before deeplinking could be, because
            // Deeplinking needs classic mode actions available only after classic mode is
            // initialized. This setter attaches it afterwards.
            authenticationService.SetDeepLinking(deeplinking);
            
            // Streaks mode receives power-ups, shop, inventory, feature flags and another chance
            // through four thin adapters over the shared actions.
            var streaksPowerUpsAdapter = new StreaksPowerUpsAdapter(
                actionProvider.PowerUpsUsed(),
                actionProvider.BombPowerUp(),
                actionProvider.DoubleGuessPowerUp(),
                actionProvider.SkipPowerUp()
            );

            var streaksShopAdapter = new StreaksShopAdapter(shopNavigator);

            var streaksInventoryAdapter = new StreaksInventoryAdapter(
                hasEnoughLives,
                hasEnoughCurrency,
                actionProvider.AddCrowns(),
                actionProvider.SubstractCurrency(),
                consumablesRepository
            );

            var streaksFeatureCheckerAdapter = new StreaksFeatureCheckerAdapter(featureChecker);

            var streaksAnotherChanceAdapter = new StreaksAnotherChanceAdapter(
                anotherChanceAdapter,
                streaksGameRepository,
                metrics
            );

            // Streaks mode is initialized last among the game modes. Its question presenter is
            // requested immediately afterwards.
            StreaksModeModule.Init(
                errorSubject,
                navigator,
                metrics,
                spinnerLoaderForeground,
                InfrastructureFactory.UrlResolver(),
                InfrastructureFactory.HttpGateway(),
                streaksGameRepository,
                consumablesRepository,
                gameLanguageService,
                gameSettingsWidgetPresenterFactory,
                streaksInventoryAdapter,
                streaksShopAdapter,
                streaksPowerUpsAdapter,
                streaksFeatureCheckerAdapter,
                questionView,
                outOfLivesPresenter,
                minishopWidgetPresenterFactory,
                powerUpsWidgetPresenterFactory,
                streaksAnotherChanceAdapter,
                bannerDetector
            );

            CreatePresenter(StreaksModeModule.GetQuestionPresenter());

            var youtubePlayerScreenPrefab = LoadPrefab<Garvotor.YoutubePlayer.YoutubePlayerScreen>();
            // The video player screen is instantiated eagerly under the canvas and wrapped in a
            // presenter added to the hide list.
            CreatePresenter(new YoutubePlayerPresenter(UnityEngine.Object.Instantiate(youtubePlayerScreenPrefab, canvas.transform)));
            var youtubePlayerNavigator = new YoutubePlayerNavigator(navigator);
            var newsFeedFeatureChecker = new NewsFeedFeatureCheckerGateway(abtestingService);

            InitNewsFeedModule(navigator, translator, localPersistence, newsFeedFeatureChecker, metrics,
                youtubePlayerNavigator, musicPlayer, settingsRepository);

            TimeLogger.StopWatch("Presenters 9", false);
            yield return IncreaseLoadProgress();
            TimeLogger.StartWatch("Presenters 10");
            // Two handlers are created and not stored: one for firebaseDynamicLinks and one for
            // customUrlDynamicLinks. All their other arguments are identical.
            new DynamicLinksDeeplinking(firebaseDynamicLinks, shopService, navigator, shopNavigator,
                battleNavigator, BattleModeActionProvider.ProvideRefreshBattle(), willyLoader,
                Garvotor.Sylania.Bingo.Infrastructure.BingoConfigurationProvider.GetConfigurationFetcher());
            new DynamicLinksDeeplinking(customUrlDynamicLinks, shopService, navigator, shopNavigator, battleNavigator,
                BattleModeActionProvider.ProvideRefreshBattle(), willyLoader,
                Garvotor.Sylania.Bingo.Infrastructure.BingoConfigurationProvider.GetConfigurationFetcher());

            TimeLogger.StartWatch("Presenters 11");

            // A tutorial presenter exists only when a tutorial view was created. Otherwise the
            // Maybe stays Nothing, and ShowDebugCanvas receives Nothing.
            Maybe<TutorialPresenter> maybeTutorialPresenter = Maybe<TutorialPresenter>.Nothing;
            MaybeSideEffects.Do(maybeTutorialView,
                tutorialView =>
                {
                    maybeTutorialPresenter = CreatePresenter(
                        new TutorialPresenter(tutorialView, ClassicModeActionProvider.ProvideClassicGuess(),
                            tutorialService, tutorialEventPublisher, metrics)).ToMaybe();
                });
            var recyclerScrollPresenterFactory =
                new Shared.UnityDelivery.Widgets.Scroll.RecyclerScrollPresenterFactory();
            var collectionItemPresenter =
                new CollectionItemPresenter(collectionImagesProvider, characterModalFactory);
            CreatePresenter(
                new CollectionsPresenter(
                    collectionsFactory,
                    collectionItemPresenter,
                    missionsMainNavigator,
                    recyclerScrollPresenterFactory,
                    actionProvider.RetrieveStages(),
                    metrics,
                    spinnerLoaderForeground));
            // Closes the cycle described where the lives refill service is created. The service
            // now receives synchronization from the action provider that was built with it.
            livesRefillService.synchronizeLives = actionProvider.SynchronizeLives();
            // Assigned after every CreatePresenter call in Start, so the navigator's hideable
            // context wraps a list that already holds all of these presenters.
            var constructionHideableContext = new ConstructionHideableContext(hideablePresenters);
            navigator.HideableContext = constructionHideableContext;
            TimeLogger.StopWatch("Presenters 11", false);
            TimeLogger.StopWatch("Presenters", false);

            TimeLogger.StartWatch("Others Context");
            // The debug canvas is set up after all presenters exist, because it needs the landing
            // presenter, the optional tutorial presenter and HideAllPresenters.
            ShowDebugCanvas(landingPresenter, maybeTutorialPresenter);
            HandleUnityReportedErrors(errorReporter);
            // Attaches the alert and reporting handler to errorSubject. Errors published on the
            // subject before this line reach no handler from this method.
            SubscribeToErrors(errorSubject, apiErrorAlert, playerDetails, errorReporter);
            yield return IncreaseLoadProgress();
            
            // Stored toggles are applied only after every view and module exists, so the audio
            // players are already the instances shared by all screens.
            ApplySoundSettings(audioToggler, settingsRepository);
            ApplyVibrationSetting(settingsRepository);
            TimeLogger.StopWatch("Others Context", false);
            TimeLogger.StopWatch("Context", true);

            // Hands over to the login flow. The decision itself waits one more frame in
            // PresentGame.
            PresentGame(authenticationService, landingNavigator, bannerDetector, apiErrorAlert);
        }

        /// <summary>
        /// The single global rule locks power-ups while the another chance tutorial step is
        /// available. It is combined with the per-power-up rules when IsPowerUpLocked is built in
        /// Start.
        /// </summary>
        static List<PowerUpLockingRule> GlobalPowerUpLockingRules(TutorialService tutorialService)
        {
            return new List<PowerUpLockingRule>
            {
                new AnotherChanceTutorialStepAvailable(tutorialService)
            };
        }

        /// <summary>
        /// Four power-ups each map to a one-element list holding the rule that checks their own
        /// feature flag through featuresService.
        /// </summary>
        static Map<PowerUp, List<PowerUpLockingRule>> SpecificByPowerUpLockingRules(FeaturesService featuresService)
        {
            var rules = Map.Empty<PowerUp, List<PowerUpLockingRule>>();
            rules.Put(PowerUp.Bomb, new List<PowerUpLockingRule> { new IsBombFeatureDisabled(featuresService) });
            rules.Put(PowerUp.DoubleGuess, new List<PowerUpLockingRule> { new IsDoubleGuessFeatureDisabled(featuresService) });
            rules.Put(PowerUp.ExtraTime, new List<PowerUpLockingRule> { new IsExtraTimeFeatureDisabled(featuresService) });
            rules.Put(PowerUp.Skip, new List<PowerUpLockingRule> { new IsSkipQuestionFeatureDisabled(featuresService) });
            return rules;
        }

        FeedbackModule InitFeedbackModule(Func<string, UnityFeedbackContainer> feedbackContainerView)
        {
            return new FeedbackModule(feedbackContainerView);
        }

        /// <summary>
        /// Chooses the image loading configuration once at startup. With the remote progress image
        /// loader flag on, it uses the first-three-stages-local configuration. Otherwise it uses
        /// the always-local configuration.
        /// </summary>
        static Progress.Infrastructure.LevelImageLoading.ILevelImageLoaderConfiguration SelectLoaderConfiguration(
            FeatureChecker featureChecker)
        {
            if (featureChecker.IsRemoteProgressImageLoaderEnabled())
            {
                return new Progress.Infrastructure.LevelImageLoading.FirstThreeStagesLocalImageLoaderConfiguration();
            }

            return new Progress.Infrastructure.LevelImageLoading.AlwaysLocalImageLoaderConfiguration();
        }

        /// <summary>
        /// Wraps crown rewards, navigation and feature flags in missions-specific gateways.
        /// featureChecker.IsMissionEnabled is passed as a method group, so the flag is read
        /// whenever the module calls it, not once here.
        /// </summary>
        static MissionModule InitMissionsModule(Garvotor.Sylania.Shared.Core.ActionProvider core, Navigator navigator,
            Metrics metrics, BackgroundSpinnerLoaderView backgroundSpinnerLoader, Translator translator,
            SoundPlayer soundPlayer, Subject<Exception> errorSubject, FeatureChecker featureChecker,
            LoaderView loaderView, HasEnoughLives hasEnoughLives, OutOfLivesPresenter outOfLivesPresenter,
            NewGamePopupPresenter newGamePopupPresenter,
            Garvotor.Sylania.Missions.Shared.TutorialHomeStepsCompletedGateway tutorialEnded, MissionWidget missionWidget,
            QuestsFeatureChecker questsFeatureChecker, LuckySpinNavigator luckySpinNavigator,
            MissionsAddTickets addTicketsGateway)
        {
            var inventoryGateway = new MissionInventoryModuleGateway(core.AddCrowns());
            var missionNavigator = new Garvotor.Sylania.Integration.Missions.MissionApplicationNavigator(navigator);
            var missionsFeatureChecker = new MissionsFeatureChecker(featureChecker, questsFeatureChecker);
            var taskToTargetNavigator = new TaskToTargetNavigator(navigator, loaderView, hasEnoughLives,
                outOfLivesPresenter, newGamePopupPresenter, metrics, luckySpinNavigator);
            return new MissionModule(missionWidget, metrics, InfrastructureFactory.UrlResolver(),
                InfrastructureFactory.HttpGateway(), navigator, backgroundSpinnerLoader, translator, soundPlayer,
                inventoryGateway, errorSubject, missionNavigator, missionsFeatureChecker, taskToTargetNavigator,
                tutorialEnded, featureChecker.IsMissionEnabled);
        }

        /// <summary>
        /// Builds a target navigator so quest tasks can route to lucky spin, new game or
        /// out-of-lives flows, then creates the module with fresh URL resolver and HTTP gateway
        /// instances.
        /// </summary>
        static QuestsModule InitQuestsModule(QuestsWidget questsWidget,
            QuestsFeatureCheckerGateway questsFeatureChecker, Navigator navigator, Translator translator,
            LoaderView loaderView, HasEnoughLives hasEnoughLives, OutOfLivesPresenter outOfLivesPresenter,
            NewGamePopupPresenter newGamePopupPresenter, Metrics metrics, LocalPersistence storage,
            Func<bool> tutorialEnded, LuckySpinNavigator luckySpinNavigator)
        {
            var goToTargetNavigator = new QuestGoToTargetNavigator(navigator, luckySpinNavigator, loaderView,
                hasEnoughLives, outOfLivesPresenter, newGamePopupPresenter, metrics);
            var questsNavigator = new QuestsApplicationNavigator(navigator);
            return new QuestsModule(questsWidget, questsFeatureChecker, InfrastructureFactory.UrlResolver(),
                InfrastructureFactory.HttpGateway(), navigator, questsNavigator, translator, goToTargetNavigator,
                metrics, storage, tutorialEnded);
        }

        /// <summary>
        /// Each currency and inventory action is wrapped in a shop-specific gateway before reaching
        /// ShopModule. The URL resolver and HTTP gateway are fetched from InfrastructureFactory
        /// here.
        /// </summary>
        static ShopModule InitShopModule(EventLogger eventLogger, RevenueEventLogger revenueEventLogger,
            BackgroundSpinnerLoaderView loaderView, ForegroundSpinnerLoaderView foregroundSpinnerLoaderView,
            Translator translator, InventoryService inventoryService, Subject<Exception> errorSubject,
            ShopFeatureChecker shopFeatureChecker, Navigator navigator, AddCurrency addCurrency, Clock clock,
            LocalPersistence localPersistence, HasEnoughCurrency hasEnoughCurrency, FeaturesService featuresService,
            SubstractCurrency substractCurrency, AppConfigService appConfigService, PlayerDetails playerDetails)
        {
            var purchaseAccreditationGateway = new PurchaseAccreditationInventoryModuleGateway(addCurrency);
            var inventoryCheckerGateway = new ShopInventoryCheckerGateway(inventoryService);
            var shouldUseStubbedSubscriptions = new ShopShouldUseStubbedSubscriptions();
            var dealsAddCurrencyGateway = new DealsAddCurrencyGateway(addCurrency);
            var tradeDurableDealGateway = new TradeDurableDealInventoryModuleGateway(inventoryService, substractCurrency);
            var hasEnoughCurrencyGateway = new HasEnoughCurrencyInInventoryModuleGateway(hasEnoughCurrency);
            var isFeatureEnabledGateway = new IsFeatureEnabledModuleGateway(featuresService);
            return new ShopModule(eventLogger, revenueEventLogger, InfrastructureFactory.UrlResolver(),
                InfrastructureFactory.HttpGateway(), errorSubject, purchaseAccreditationGateway,
                inventoryCheckerGateway, loaderView, foregroundSpinnerLoaderView, translator, shopFeatureChecker,
                dealsAddCurrencyGateway, shouldUseStubbedSubscriptions, localPersistence, navigator, clock,
                tradeDurableDealGateway, hasEnoughCurrencyGateway, isFeatureEnabledGateway);
        }

        /// <summary>
        /// Store price and purchase come from ShopActionProvider, gold comes from the action
        /// provider, and IsPiggyBankEnabled is passed as a delegate, so the flag is checked each
        /// time the module asks.
        /// </summary>
        static PiggyBankModule InitPiggyBankModule(Garvotor.Sylania.Shared.Core.ActionProvider core, Navigator navigator,
            PiggyBankButtonWidget widget, EventLogger eventLogger, FeatureChecker featureChecker,
            Subject<Exception> errorSubject, AddCurrency addCurrency)
        {
            var piggyBankNavigator = new PiggyBankApplicationNavigator(navigator);
            var retrieveStorePriceGateway =
                new PiggyBankRetrieveStorePriceGateway(ShopActionProvider.ProvideRetrieveProduct());
            var buyGateway = new PiggyBankBuyGateway(ShopActionProvider.ProvideBuyProduct());
            var getGoldGateway = new PiggyBankGetGoldGateway(core.GetCurrency());
            var addGoldGateway = new PiggyBankAddGoldGateway(addCurrency);
            return new PiggyBankModule(eventLogger, InfrastructureFactory.UrlResolver(),
                InfrastructureFactory.HttpGateway(), navigator, errorSubject, widget, piggyBankNavigator,
                retrieveStorePriceGateway, buyGateway, getGoldGateway, addGoldGateway,
                featureChecker.IsPiggyBankEnabled);
        }

        /// <summary>
        /// Wraps the shared services into battle-specific gateways. The another chance gateway is
        /// built first because both TryToUseAnotherChance and BattleModeModule.Init receive that
        /// same instance.
        /// </summary>
        static void InitBattleModeModule(Metrics metrics, FeatureChecker featureChecker, Translator translator,
            SoundPlayer soundPlayer, LoaderView loaderView, PlayerDetails playerDetails,
            Subject<Exception> errorPublisher, UrlResolver urlResolver, HttpGateway httpGateway, Navigator navigator,
            MusicPlayer musicPlayer, TutorialEventPublisher tutorialEventPublisher,
            MinishopWidgetPresenterFactory minishopWidgetPresenterFactory, SubstractCurrency substractCurrency,
            GameLanguageService gameLanguageService, FindPlayerEloRating findPlayerEloRating,
            HasEnoughLives hasEnoughLives, OutOfLivesPresenter outOfLivesPresenter, EloRatingService eloRatingService,
            AppConfigService appConfigService, AnotherChanceUsesRepository anotherChanceUsesRepository, Clock clock,
            GameSettingsWidgetPresenterFactory gameSettingsWidgetPresenterFactory, ModalWidget generalModalWidget,
            Maybe<UnityTutorialView> tutorialView, ConsumablesRepository consumablesRepository,
            QuestionView questionView, BombPowerUp bombPowerUp, SkipQuestionPowerUp skipQuestionPowerUp,
            DoubleGuessPowerUp doubleGuessPowerUp, PowerUpsUsed powerUpsUsed,
            BattleModeShopPopupGateway battleModeShopPopupGateway,
            PowerUpsWidgetPresenterFactory powerUpsWidgetPresenterFactory, HasEnoughCurrency hasEnoughCurrency,
            GoldAnotherChancePresenter goldAnotherChancePresenter, QuestionService questionService,
            AnswerEventPublisher answerEventPublisher, QuestionAnswerService questionAnswerService,
            BannerShowerDetector bannerDetector, BattleFeatureCheckerModuleGateway featureCheckerGateway)
        {
            var anotherChanceGateway =
                new BattleAnotherChanceModuleGateway(anotherChanceUsesRepository, goldAnotherChancePresenter);
            var tryToUseAnotherChance = new Garvotor.Sylania.BattleMode.Core.Actions.TryToUseAnotherChance(
                consumablesRepository, hasEnoughCurrency, substractCurrency, anotherChanceGateway, metrics);
            var battleApplicationNavigator = new BattleApplicationNavigator(navigator);
            var battleNavigator = new BattleNavigator(navigator, musicPlayer, featureCheckerGateway);
            var battleQuestionNavigator = new BattleQuestionNavigator(navigator);
            var appConfigGateway = new BattleAppConfigModuleGateway(appConfigService);
            BattleModeModule.Init(metrics, translator, soundPlayer, loaderView, errorPublisher, urlResolver,
                httpGateway, tutorialEventPublisher, minishopWidgetPresenterFactory, gameLanguageService,
                appConfigGateway, clock, gameSettingsWidgetPresenterFactory, generalModalWidget, tutorialView,
                questionView, battleModeShopPopupGateway, powerUpsWidgetPresenterFactory, tryToUseAnotherChance,
                battleApplicationNavigator, battleNavigator, battleQuestionNavigator, featureCheckerGateway,
                new BattlePlayerDetailsModuleGateway(playerDetails),
                new BattleEloRatingModuleGateway(findPlayerEloRating, eloRatingService),
                new BattleInventoryModuleGateway(hasEnoughLives, consumablesRepository, substractCurrency),
                anotherChanceGateway,
                new BattleOutOfLivesPopupModuleGateway(outOfLivesPresenter),
                new BattlePowerUpsModuleGateway(bombPowerUp, skipQuestionPowerUp, doubleGuessPowerUp, powerUpsUsed),
                new BattleInterstitialModuleGateway(AdsFactory.CreateBattleInterstitialAdsEntryPoint(bannerDetector)),
                new BattleQuestionServiceModuleGateway(questionService),
                new BattleAnswerModuleGateway(answerEventPublisher, questionAnswerService));
        }

        /// <summary>
        /// An instance method, unlike its neighbours, because it calls CreatePresenter.
        /// DependencyProvider.Set registers the configuration adapter before BingoModule.Init, and
        /// the bingo question presenter is created only after Init.
        /// </summary>
        void InitBingoModule(Navigator navigator, GameLanguageService gameLanguageService,
            AppConfigService featureConfigService, ModalWidget modalWidget, UrlResolver urlResolver,
            HttpGateway httpGateway, WillyLoaderView willyLoader, Translator translator, QuestionView questionView,
            PowerUpsWidgetPresenterFactory powerUpsWidgetPresenterFactory, BackgroundSpinnerLoaderView spinnerLoader,
            BombPowerUp bombPowerUp, DoubleGuessPowerUp doubleGuessPowerUp, SkipQuestionPowerUp skipPowerUp,
            ConsumablesRepository consumablesRepository, BingoAnotherChanceGateway anotherChanceGateway,
            BingoFeatureCheckerGateway featureCheckerGateway, EventLogger metrics, SoundPlayer soundPlayer,
            FeatureChecker featureChecker, BannerShowerDetector bannerShowerDetector)
        {
            var bingoNavigator = new BingoApplicationNavigator(navigator, featureChecker);
            var configurationAdapter = new BingoConfigurationAdapter(featureConfigService);
            DependencyProvider.Set(configurationAdapter);
            var powerUpsAdapter = new BingoPowerUpsAdapter(bombPowerUp, doubleGuessPowerUp, skipPowerUp);
            var consumablesRepositoryAdapter = new BingoConsumablesRepositoryAdapter(consumablesRepository);
            var translatorAdapter = new BingoTranslatorAdapter(translator);
            var questionServiceAdapter = new BingoQuestionServiceAdapter(QuestionServiceProvider.ProvideQuestionService());
            var gameLanguageServiceAdapter = new BingoGameLanguageServiceAdapter(gameLanguageService);
            BingoModule.Init(navigator, bingoNavigator, modalWidget, configurationAdapter, featureCheckerGateway,
                consumablesRepositoryAdapter,
                Garvotor.Sylania.Integration.Bingo.Infrastructure.Provider.BingoServiceProvider.ProvideBingoAdsService(
                    bannerShowerDetector),
                httpGateway, urlResolver, translator, willyLoader, metrics, translatorAdapter, soundPlayer,
                questionServiceAdapter, gameLanguageServiceAdapter, anotherChanceGateway, spinnerLoader,
                SharedServicesProvider.ProvideErrorPublisher());
            CreatePresenter(new Garvotor.Sylania.Integration.Bingo.Presentation.QuestionPresenter(questionView,
                powerUpsAdapter, powerUpsWidgetPresenterFactory, BingoActionProvider.ProvideFindQuestion(),
                BingoActionProvider.ProvideClearGuessesBuffer(), BingoActionProvider.ProvideSendGuesses(),
                BingoActionProvider.ProvideConsumeQuestion(),
                Garvotor.Sylania.Bingo.Infrastructure.BingoServiceProvider.ProvideBingoNavigator(), anotherChanceGateway,
                spinnerLoader));
        }

        /// <summary>
        /// Each currency action is wrapped in an events-specific adapter. The user property logger
        /// uses metrics from SharedServicesProvider, not the metrics argument.
        /// </summary>
        static void InitEventsModule(Navigator navigator, EventsApplicationNavigator eventsApplicationNavigator,
            UrlResolver urlResolver, HttpGateway httpGateway, Metrics metrics, Translator translator,
            BackgroundSpinnerLoaderView backgroundSpinnerLoader, LocalPersistence localPersistence,
            AddCurrency addCurrencyAction, HasEnoughCurrency hasEnoughCurrencyAction,
            SubstractCurrency subtractCurrencyAction, PlayerDetails playerDetails,
            EventsFeatureCheckerGateway eventsFeatureCheckerGateway, IObserver<Exception> errorSubject,
            AddCurrency addCurrency, GetCurrency getCurrency)
        {
            var addChallengeRewards = new EventsAddChallengeRewards(addCurrencyAction);
            var addEventRewards = new EventsAddEventRewards(addCurrencyAction);
            var eventsHasEnoughCurrency = new EventsHasEnoughCurrency(hasEnoughCurrencyAction);
            var eventsSubstractCurrency = new EventsSubstractCurrency(subtractCurrencyAction);
            var userPropertyLogger = new EventsUserPropertyLogger(SharedServicesProvider.ProvideMetrics());
            var playerDetailsGateway = new EventsPlayerDetailsModuleGateway(playerDetails);
            var addTicketGiftReward = new EventsAddTicketGiftReward(addCurrency);
            var eventsGetCurrency = new EventsGetCurrency(getCurrency);
            EventsModule.Init(navigator, eventsApplicationNavigator, addChallengeRewards, addEventRewards,
                eventsHasEnoughCurrency, eventsSubstractCurrency, urlResolver, httpGateway, metrics, translator,
                backgroundSpinnerLoader, localPersistence, userPropertyLogger, playerDetailsGateway,
                eventsFeatureCheckerGateway, errorSubject, addTicketGiftReward, eventsGetCurrency);
        }

        /// <summary>
        /// Adapts debug toggles, power-up actions with their locking check, and the game language
        /// into gateways for QuestionDisplayModule.Init.
        /// </summary>
        static void InitQuestionDisplayModule(SoundPlayer soundPlayer, DebugToggles debugToggles,
            InventoryService inventoryService, PowerUpService powerUpService, GameLanguageService gameLanguageService,
            BombPowerUp bombPowerUp, DoubleGuessPowerUp doubleGuessPowerUp, ExtraTimePowerUp extraTimePowerUp,
            SkipQuestionPowerUp skipPowerUp, Navigator navigator, TutorialService tutorialService,
            FeaturesService featuresService, IsPowerUpLocked powerUpLocked)
        {
            var debugTogglesAdapter = new DebugTogglesAdapter(debugToggles);
            var powerUpsGateway = new PowerUpsModuleGateway(inventoryService, powerUpService, bombPowerUp,
                doubleGuessPowerUp, extraTimePowerUp, skipPowerUp, powerUpLocked);
            var gameLanguageAdapter = new GameLanguageAdapter(gameLanguageService);
            QuestionDisplayModule.Init(soundPlayer, debugTogglesAdapter, powerUpsGateway, gameLanguageAdapter, navigator);
        }

        static void InitQuestionModule(Subject<Exception> errorPublisher, UrlResolver urlResolver,
            HttpGateway httpGateway, GameLanguageService gameLanguageService, PlayerDetails playerDetails, Clock clock)
        {
            var playerDetailsGateway = new QuestionPlayerDetailsModuleGateway(playerDetails);
            QuestionsModule.Init(errorPublisher, urlResolver, httpGateway, gameLanguageService, playerDetailsGateway,
                clock);
        }

        static void InitQuestionReportsModule(Metrics metrics)
        {
            var metricsGateway = new DefaultQuestionReportMetricsGateway(metrics);
            QuestionReportsModule.Init(metricsGateway);
        }

        /// <summary>
        /// Forwards every argument in the same order to ProgressModule.Init.
        /// </summary>
        static void InitProgressModule(ImageProvider imageProviderForWidget, ImageProvider imageProviderForScreen,
            LazyInit<ProgressCharacterModal> characterModal, LazyInit<ProgressCongratulationsModal> congratulationsModal,
            ProgressPresenterService progressService, AdvanceStage advanceStageAction,
            RetrieveUserProgressWithCache retrieveUserProgressAction, RetrieveStages retrieveStagesAction,
            AddCurrency addCurrencyAction, Metrics metrics, AppSettingsService appSettingsService,
            InventoryService inventoryService, TutorialEventPublisher tutorialEventPublisher,
            HomeNavigator homeNavigator, HomeProgressAnimation homeProgressAnimation,
            LoaderView backgroundSpinnerLoader)
        {
            ProgressModule.Init(imageProviderForWidget, imageProviderForScreen, characterModal, congratulationsModal,
                progressService, advanceStageAction, retrieveUserProgressAction, retrieveStagesAction,
                addCurrencyAction, metrics, appSettingsService, inventoryService, tutorialEventPublisher,
                homeNavigator, homeProgressAnimation, backgroundSpinnerLoader);
        }

        /// <summary>
        /// Wraps the elapsed-time service, question service, feature checker and roulette actions
        /// into classic gateways. The raw roulette actions are also passed alongside the gateway.
        /// </summary>
        static void InitClassicModeModule(PlayerDetails playerDetails, ForegroundSpinnerLoaderView loaderView,
            Metrics metrics, Subject<Exception> errorSubject, GameLanguageService gameLanguageService,
            FeatureChecker featureChecker, GameSettingsWidgetPresenterFactory gameSettingsWidgetPresenterFactory,
            RetrieveNextLevel retrieveNextLevel, RetrieveUserProgressFromApi retrieveUserProgressFromApi,
            RouletteFactory rouletteFactory, SoundPlayer soundPlayer, Translator translator, Navigator navigator,
            MinishopWidgetPresenterFactory minishopPresenterFactory, RewardedVideoService rewardedVideoService,
            AddReward addVideoReward, AddCrowns addCrowns, SubstractCurrency substractCurrency,
            ConsumablesRepository consumablesRepository, AppSettingsService appSettingsService,
            QuestionGuessElapsedTimeService questionGuessElapsedTimeService, QuestionView questionView,
            PowerUpsWidgetPresenterFactory powerUpsWidgetPresenterFactory,
            ClassicModeAnotherChanceGateway anotherChanceService, AnotherChancePresenter anotherChancePresenter,
            ResetAnotherChance resetAnotherChance,
            UnityAnotherChanceUsesByGoldRepository anotherChanceUsesByGoldRepository,
            InterstitialService interstitialService, TutorialEventPublisher tutorialEventPublisher,
            ClassicModeShopPopupGateway classicModeShopPopupGateway, QuestionService questionService,
            PowerUpsUsed powerUpsUsed, PowerUpService powerUpService, BombPowerUp bombPowerUp,
            OldExtraTimePowerUp oldExtraTimePowerUp, SkipQuestionPowerUp skipPowerUp,
            DoubleGuessPowerUp doubleGuessPowerUp, HasEnoughCurrency hasEnoughCurrency,
            AutoAddFriendsOnPlay autoAddFriendsOnPlay, ModalWidget generalPopUpWidget,
            LazyInit<CategoryModal> categoryModal, TutorialService tutorialService,
            Maybe<UnityTutorialView> tutorialView, GamesBadgeService gamesBadgeService, GetFriends getFriends,
            SearchUsers searchUsers, GetActiveRoulette getActiveRoulette, GetNextRoulette getNextRoulette,
            MarkActiveRoulette markActiveRoulette, GetRoulettes getRoulettes)
        {
            var elapsedTimeGateway = new ClassicQuestionGuessElapsedTimeServiceModuleGateway(questionGuessElapsedTimeService);
            var questionServiceGateway = new ClassicQuestionServiceModuleGateway(questionService);
            var featureCheckerAdapter = new ClassicModeFeatureCheckerAdapter(featureChecker);
            var roulettesCollectionGateway = new ClassicModeRoulettesCollectionModuleGateway(getActiveRoulette,
                getNextRoulette, markActiveRoulette, getRoulettes);
            ClassicModeModule.Init(playerDetails, loaderView, metrics, errorSubject, gameLanguageService,
                featureCheckerAdapter, new FilterDelayerService(), InfrastructureFactory.UrlResolver(),
                InfrastructureFactory.HttpGateway(), gameSettingsWidgetPresenterFactory, retrieveNextLevel,
                retrieveUserProgressFromApi, rouletteFactory, soundPlayer, translator, navigator,
                minishopPresenterFactory, rewardedVideoService, addVideoReward, addCrowns, substractCurrency,
                consumablesRepository, appSettingsService, elapsedTimeGateway, questionView,
                powerUpsWidgetPresenterFactory, anotherChanceService, anotherChancePresenter, resetAnotherChance,
                anotherChanceUsesByGoldRepository, interstitialService, tutorialEventPublisher,
                classicModeShopPopupGateway, questionServiceGateway, powerUpsUsed, powerUpService, bombPowerUp,
                oldExtraTimePowerUp, skipPowerUp, doubleGuessPowerUp, hasEnoughCurrency, autoAddFriendsOnPlay,
                generalPopUpWidget, categoryModal, tutorialService, tutorialView, gamesBadgeService, getFriends,
                searchUsers, getActiveRoulette, getNextRoulette, markActiveRoulette, getRoulettes,
                roulettesCollectionGateway);
        }

        /// <summary>
        /// An instance method because it reads the serialized news feed listener field. The sound
        /// gateway combines the music player with the settings repository.
        /// </summary>
        void InitNewsFeedModule(Navigator navigator, Translator translator, LocalPersistence dataStorage,
            NewsFeedFeatureChecker newsFeedFeatureChecker, EventLogger logger,
            YoutubePlayerNavigator youtubePlayerNavigator, MusicPlayer musicPlayer,
            SettingsRepository settingsRepository)
        {
            NewsFeedModule.Init(logger, translator, navigator, new NewsFeedApplicationNavigator(navigator),
                brazeNewsFeedListener, dataStorage, newsFeedFeatureChecker,
                new NewsFeedYoutubePlayerGateway(youtubePlayerNavigator),
                new NewsFeedToggleAppSoundGateway(musicPlayer, settingsRepository));
        }

        /// <summary>
        /// The value read for "lucky_spin_available_spins", with 2 passed as the second argument,
        /// becomes the spin count of the default policy.
        /// </summary>
        DefaultLuckySpinAvailableSpinsPolicy GetLuckySpinAvailableSpinsPolicy(AppConfigService featureConfigService)
        {
            int availableSpins = featureConfigService.GetConfig("lucky_spin_available_spins", 2);
            return new DefaultLuckySpinAvailableSpinsPolicy(availableSpins);
        }

        /// <summary>
        /// The report observable is subscribed with no callbacks, so this handler never reads its
        /// result.
        /// </summary>
        void OnTranslationKeyNotFound(string key, ErrorReporter errorReporter)
        {
            errorReporter.ReportTranslationKeyNotFound(key).SubscribeOnMainThread().Subscribe();
        }

        /// <summary>
        /// Looks only on the canvas GameObject itself. Unity's GetComponent returns null when that
        /// object has no such component.
        /// </summary>
        BannerShowerDetector GetBannerDetector()
        {
            return canvas.gameObject.GetComponent<BannerShowerDetector>();
        }

        /// <summary>
        /// The debug canvas is a lazy view parented to this component's transform rather than the
        /// canvas, and it is presented immediately with the landing presenter, the tutorial
        /// presenter and HideAllPresenters.
        /// </summary>
        void ShowDebugCanvas(LandingPresenter landingPresenter, Maybe<TutorialPresenter> tutorialPresenter)
        {
            var debugCanvas = CreateLazyView<DebugCanvas>(NoModule(), transform);
            new DebugModePresenter(debugCanvas, landingPresenter, tutorialPresenter, HideAllPresenters).Present();
        }

        /// <summary>
        /// The prefab name comes from PrefabsMapper for type T, so a type missing from that mapping
        /// cannot be loaded this way.
        /// </summary>
        static T LoadPrefab<T>() where T : UnityEngine.Object
        {
            string prefabName = PrefabsMapper.GetName<T>();
            return LoadPrefabByName<T>(prefabName);
        }

        /// <summary>
        /// Loads from Resources under "Prefabs/" plus the name, timing the call under that name.
        /// Resources.Load returns null when nothing matches, and this method passes that on
        /// unchanged.
        /// </summary>
        static T LoadPrefabByName<T>(string prefabName) where T : UnityEngine.Object
        {
            TimeLogger.StartWatch(prefabName);
            T prefab = Resources.Load<T>("Prefabs/" + prefabName);
            TimeLogger.StopWatch(prefabName, false);
            return prefab;
        }

        T InstantiatePrefabByName<T>(string prefabName) where T : UnityEngine.Object
        {
            return Instantiate(LoadPrefabByName<T>(prefabName));
        }

        /// <summary>
        /// Forwards every Unity low-memory notification to the metrics LowMemory handler.
        /// </summary>
        void TrackLowMemoryEvents(Metrics metrics)
        {
            Application.lowMemory += metrics.LowMemory;
        }

        /// <summary>
        /// Defers the login decision to the next Update frame. OnFinishedLoading runs for each
        /// value InitGame emits.
        /// </summary>
        void PresentGame(AuthenticationService authenticationService, LandingNavigator landingNavigator,
            BannerShowerDetector bannerShowerDetector, ApiErrorAlert apiErrorAlert)
        {
            Observable.NextFrame(FrameCountType.Update).Subscribe(_ =>
            {
                InitGame(authenticationService, landingNavigator, apiErrorAlert)
                    .Subscribe(__ => OnFinishedLoading(bannerShowerDetector));
            });
        }

        /// <summary>
        /// Raises OnLoadFinish first, then lets banners start showing, so banners never begin
        /// before loading is reported finished.
        /// </summary>
        static void OnFinishedLoading(BannerShowerDetector bannerShowerDetector)
        {
            OnLoadFinish();
            bannerShowerDetector.StartShowing();
        }

        /// <summary>
        /// A returning player triggers a relogin with stored credentials. With no stored login, the
        /// landing screen opens immediately and a single unit is returned, so loading finishes at
        /// once.
        /// </summary>
        static IObservable<Unit> InitGame(AuthenticationService authenticationService,
            LandingNavigator landingNavigator, ApiErrorAlert apiErrorAlert)
        {
            if (authenticationService.WasAlreadyLoggedIn())
            {
                var observable = authenticationService.ExecutePostLoginWithExistingCredentials().Do(result =>
                {
                    // Success goes to home and Fail goes to landing. Any other result navigates
                    // nowhere, but the value still passes through, so loading is still reported
                    // finished.
                    switch (result)
                    {
                        case ReloginResult.Success:
                            landingNavigator.GoToHome();
                            break;
                        case ReloginResult.Fail:
                            landingNavigator.GoToLanding();
                            break;
                        default:
                            break;
                    }
                }).AsUnitObservable();
               
                return observable;
            }
            
            landingNavigator.GoToLanding();
            return Observable.ReturnUnit();
        }

        /// <summary>
        /// Runs before Start in Unity's lifecycle, so the 60 fps target is in place for the whole
        /// construction.
        /// </summary>
        void Awake()
        {
            Application.targetFrameRate = 60;
        }

        static void SubscribeToErrors(IObservable<Exception> apiErrors, ApiErrorAlert apiErrorAlert,
            PlayerDetails playerDetails, ErrorReporter errorReporter)
        {
            apiErrors.Subscribe(error => { HandleErrors(apiErrorAlert, playerDetails, errorReporter, error); });
        }

        /// <summary>
        /// Only Error and Exception log entries are reported, with message and stack trace. Plain
        /// logs, warnings and asserts are ignored.
        /// </summary>
        static void HandleUnityReportedErrors(ErrorReporter errorReporter)
        {
            Application.logMessageReceived += ((message, trace, type) =>
            {
                if (type.Equals(LogType.Exception) || type.Equals(LogType.Error))
                {
                    errorReporter.ReportUncapturedError(message, trace);
                }
            });
        }

        /// <summary>
        /// Example: a NetworkError shows only the network alert. An InvalidSession shows the
        /// unexpected error alert and resets player details without reporting. Any other exception
        /// shows that alert and is reported as captured. Every error is first written to the Unity
        /// log.
        /// </summary>
        static void HandleErrors(ApiErrorAlert apiErrorAlert, PlayerDetails playerDetails, ErrorReporter errorReporter,
            Exception error)
        {
            Debug.Log(
                $"Error handler executed: {error}, {error.Message}\nStackTrace:\n{error.StackTrace}");

            if (error is Garvotor.HTTP.NetworkError)
            {
                apiErrorAlert.ShowNetworkError();
            }
            else
            {
                apiErrorAlert.ShowUnexpectedError();

                if (error is Garvotor.Sylania.Authentication.Core.Errors.InvalidSession)
                {
                    playerDetails.Reset();
                }
                else
                {
                    errorReporter.ReportCapturedError(error);
                }
            }
        }

        /// <summary>
        /// Hides the presenters in registration order, including any added after Start, because the
        /// list is read at call time.
        /// </summary>
        void HideAllPresenters()
        {
            hideablePresenters.ForEach(presenter => { presenter.Hide(); });
        }

        /// <summary>
        /// Overload resolution picks this method over Unity's static Instantiate inside this class,
        /// so every unqualified Instantiate call in Start parents the new object under the canvas.
        /// </summary>
        T Instantiate<T>(T prefab) where T : UnityEngine.Object
        {
            return UnityEngine.Object.Instantiate(prefab, canvas.transform);
        }

        /// <summary>
        /// Applies the stored Sound and Music toggles separately to the SFX and music sides of the
        /// toggler.
        /// </summary>
        static void ApplySoundSettings(AudioToggler audioToggler, SettingsRepository settingsRepository)
        {
            audioToggler.ToggleSFX(settingsRepository.Get(ToggleProperty.Sound));
            audioToggler.ToggleMusic(settingsRepository.Get(ToggleProperty.Music));
        }

        static void ApplyVibrationSetting(SettingsRepository settingsRepository)
        {
            bool enabled = settingsRepository.Get(ToggleProperty.Vibration);
            Garvotor.Sylania.Utils.Vibration.VibrationService.SetEnabled(enabled);
        }

        /// <summary>
        /// Returns the same presenter it receives, typed as T, so construction and hide
        /// registration fit in one expression.
        /// </summary>
        T CreatePresenter<T>(T presenter) where T : Shared.Presentation.Hideable
        {
            hideablePresenters.Add(presenter);
            return presenter;
        }

        /// <summary>
        /// Parents the lazy view under the canvas. This is the overload used throughout Start.
        /// </summary>
        LazyInit<T> CreateLazyView<T>(Sylania.Loader.Infraestructure.Module[] usedByModules,
            Action<T> postInstantiate = null)
            where T : UnityEngine.Object
        {
            return CreateLazyView(usedByModules, canvas.transform, postInstantiate);
        }

        /// <summary>
        /// Builds the LazyInit with an instantiation callback that is not run here, then adds it to
        /// the module loader with its module tags. The timing recorded here therefore covers only
        /// that setup, not the instantiation.
        /// </summary>
        LazyInit<T> CreateLazyView<T>(Sylania.Loader.Infraestructure.Module[] usedByModules, Transform parent,
            Action<T> postInstantiate = null) where T : UnityEngine.Object
        {
            TimeLogger.StartWatch(typeof(T).Name);
            var lazyView = new LazyInit<T>(
                prefab => UnityEngine.Object.Instantiate(prefab, parent),
                postInstantiate
            );

            moduleLoader.Add(lazyView, usedByModules);
            TimeLogger.StopWatch(typeof(T).Name, false);
            return lazyView;
        }

        /// <summary>
        /// A new empty array on each call. It means the view belongs to no module in the loader.
        /// </summary>
        Sylania.Loader.Infraestructure.Module[] NoModule()
        {
            return new Sylania.Loader.Infraestructure.Module[] { };
        }

        /// <summary>
        /// Wrapping the field in a Maybe skips Shutdown when Start never reached the social module
        /// assignment.
        /// </summary>
        void OnApplicationQuit()
        {
            MaybeSideEffects.Do(socialModule.ToMaybe(), module => { module.Shutdown(); });
        }

        /// <summary>
        /// Adds 0.05, raises OnStartProgress with the running total, and returns a wait for the end
        /// of the frame, so the caller's yield lets the progress redraw.
        /// </summary>
        static YieldInstruction IncreaseLoadProgress()
        {
            LoadProgress += 0.05f;
            OnStartProgress(LoadProgress);
            return new WaitForEndOfFrame();
        }

#pragma warning disable 0067
        /// <summary>
        /// Both events start with an empty handler, so raising them never meets a null delegate
        /// even when no listener has subscribed.
        /// </summary>
        public static event Action<float> OnStartProgress = _ => { };
        public static event Action OnLoadFinish = () => { };
#pragma warning restore 0067
    }
}
