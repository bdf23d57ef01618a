/*
 * Lazily builds and caches the client's infrastructure objects (HTTP gateways, Unity-backed and
 * in-memory repositories, and a few domain services) behind static accessors. Most accessors use
 * the form field ?? (field = new ...), so the first call constructs the object and every later
 * call returns that same instance for the rest of the process. The rest forward each call to
 * SharedServicesProvider, which decides how long those objects live. Most HTTP gateways are wired
 * from the shared UrlResolver and HttpGateway, so those two providers carry the network path.
 * Accessors that take parameters keep only the arguments of their first call.
 */
using Garvotor.Sylania.AnotherChance.Infrastructure;
using Garvotor.Sylania.AnotherChance.Core.Domain;
using Garvotor.Sylania.Shared.Infrastructure;
using Garvotor.Sylania.Shared.Infrastructure.Service;
using Garvotor.Sylania.Shared.Infrastructure.Provider;
using Garvotor.Sylania.Minishop.Core;
using Garvotor.Sylania.Minishop.Infrastructure;
using Garvotor.Sylania.Missions.Core;
using Garvotor.Sylania.Minishop.Core.Domain;
using Garvotor.Sylania.Authentication.Core.Service;
using Garvotor.Sylania.Authentication.Core.Infrastructure;
using Garvotor.Sylania.PlayerSettings.Core;
using Garvotor.Sylania.PlayerSettings.Core.Domain;
using Garvotor.Sylania.PlayerSettings.Infrastructure;
using Garvotor.Sylania.Shared.Core.Service;
using Garvotor.Sylania.PowerUps.Core.Domain.Services;
using Garvotor.Sylania.PowerUps.Core.Domain;
using Garvotor.Sylania.Notifications.Core;
using Garvotor.Sylania.Notifications.Infrastructure;
using Garvotor.Sylania.Social.Core.Domain;
using Garvotor.Sylania.Social.Core.Actions;
using Garvotor.Sylania.Shop.Services;
using Garvotor.Sylania.Shop.Infrastructure.Provider;
using Garvotor.Sylania.Friends.Core.Domain;
using Garvotor.Sylania.Friends.Infrastructure;
using Garvotor.Sylania.Authentication.Core.Domain;
using Garvotor.Sylania.Progress.Core.Domain;
using Garvotor.Sylania.Progress.Infrastructure;
using Garvotor.Sylania.StreaksMode.Infrastructure;
using Garvotor.UnityTranslationClient;
using Garvotor.Sylania.ABTesting.Core.Domain;
using Garvotor.Sylania.ABTesting.Core.Infrastructure;
using Garvotor.Sylania.AppSettings.Core;
using Garvotor.Sylania.AppSettings.Core.Domain.Services;
using Garvotor.Sylania.AppSettings.Core.Infrastructure;
using Garvotor.Sylania.Authentication.Core;
using Garvotor.Sylania.BattleMode.Core;
using Garvotor.Sylania.BattleMode.Core.Domain;
using Garvotor.Sylania.BattleMode.Core.Domain.Ads;
using Garvotor.Sylania.BattleMode.Core.Domain.Services;
using Garvotor.Sylania.BattleMode.Infraestructure;
using Garvotor.Sylania.BattleMode.Infraestructure.AntiCheat;
using Garvotor.Sylania.Inventory.Core.Domain;
using Garvotor.Sylania.Inventory.Infrastructure;
using Garvotor.Sylania.StreaksMode.Core;
using Garvotor.Sylania.Invitations.Core.Domain;
using Garvotor.Sylania.Invitations.Infrastructure;
using Garvotor.Sylania.VideoReward.Core.Domain;
using Garvotor.Sylania.VideoReward.Infrastructure;
using Garvotor.Sylania.AppLinks.Infrastructure;
using Garvotor.Sylania.Rating.Core.Domain;
using Garvotor.Sylania.Rating.Infraestructure;
using Garvotor.Sylania.Tutorial.Domain;
using UniRx;
using Garvotor.Sylania.Shared.UnityDelivery;
using Garvotor.Sylania.Tutorial.Presentation.Events;
using Garvotor.Sylania.QuestionWarehouse.Core.Domain;
using Garvotor.Sylania.QuestionWarehouse.Core.Domain.Services;
using Garvotor.Sylania.Authentication.Core.Shared;
using Garvotor.Sylania.LuckySpin.Infraestructure;
using Garvotor.Utils.UniqueId;
using Garvotor.Sylania.DevelopmentTools.DebugMenu.Infrastructure;
using Garvotor.Sylania.PowerUps.Shared;
using Functional.Maybe;

namespace Garvotor.Sylania.Shared.Core.Factories
{
    /// <summary>
    /// Holds no instance state. Every cached object sits in a static field shared by all callers,
    /// and no member of this class resets those fields.
    /// </summary>
    public static class InfrastructureFactory
    {
        /// <summary>
        /// Backing fields for the lazy accessors below. A null field means the object has not been
        /// built yet, and the first accessor call fills it.
        /// </summary>
        private static PlayerDetails playerDetails;
        private static PendingGameRepository pendingGameRepository;
        private static SessionStore sessionStore;
        private static SystemClock clock;
        private static ErrorReporter errorReporter;
        private static InventoryGateway inventoryApiGateway;
        private static FriendsGateway friendsGateway;
        private static FacebookImageRepository facebookImageRepository;
        private static FacebookGateway facebookGateway;
        private static ApiEnvironments apiEnvironments;
        private static SettingsRepository settingsRepository;
        private static ApplicationLanguage applicationLanguage;
        private static StreaksModeGateway streaksModeGateway;
        private static SettingsGateway settingsGateway;
        private static ClassicModeGateway classicModeGateway;
        private static Garvotor.Sylania.Missions.Core.MissionsGateway missionsGateway;
        private static ProgressGateway progressGateway;
        private static ABTestingService abTestingService;
        private static FeatureChecker featureChecker;
        private static AuthenticationService authenticationService;
        private static ReloginService reloginService;
        private static AddUserNameIntoSocialModule addUserNameIntoSocialModule;
        private static ABTestingGateway abTestingGateway;
        private static AppSettingsGateway appSettingsGateway;
        private static AppSettingsService appSettingsService;
        private static MinishopGateway minishopGateway;
        private static BattleGateway battleGateway;
        private static BattleRepository battleRepository;
        private static EloRatingGateway eloRatingGateway;
        private static StreaksRulesRepository streaksRulesRepository;
        private static UnityAnotherChanceUsesByGoldRepository anotherChanceUsesRepository;
        private static UnityAnotherChanceUsesByVideoRepository anotherChanceUsesRepositoryByVideo;
        private static ResetAnotherChance resetAnotherChance;
        private static GameLanguageService gameLanguageService;
        private static MinishopService minishopService;
        private static QuestionWarehouse.Core.Domain.QuestionRepository questionRepository;
        private static QuestionWarehouse.Core.Domain.Services.QuestionService questionService;
        private static BattleRulesService battleRulesService;
        private static Garvotor.Sylania.BattleMode.Core.Domain.Services.BattleAdsService battleAdsService;
        private static BattleRulesRepository battleRulesRepository;
        /// <summary>
        /// Becomes true only after a translator initialization returns without an exception
        /// escaping. After that, InitializeTranslator skips its work.
        /// </summary>
        private static bool translatorInitialized;
        private static FeaturesService featuresService;
        private static TutorialEventPublisher tutorialEventPublisher;
        private static TutorialService tutorialService;
        private static PendingGuessesRepository pendingGuessesRepository;
        private static Garvotor.Sylania.BattleMode.Core.Domain.Ads.BattleAdsRepository battleAdsRepository;
        private static InvitationGateway invitationGateway;
        private static RewardGateway rewardGateway;
        private static FirebaseDynamicLinks firebaseDynamicLinksService;
        private static CustomURLDynamicLinks customUrlDeepLinkServiceService;
        private static DebugToggles debugToggles;
        private static EloRatingRepository eloRatingRepository;
        private static LuckySpinGateway luckySpinGateway;
        private static BattleMetricsService battleMetricsService;
        private static LoadImageService loadImageService;
        private static ImageUrlSelectionService imageUrlSelectionService;
        private static Garvotor.Sylania.Tutorial.TutorialStorage tutorialStorage;

        /// <summary>
        /// Forwards to SharedServicesProvider on every call and caches nothing here, like the other
        /// Provide-based accessors in this class.
        /// </summary>
        public static PushNotifications PushNotifications()
        {
            return Shared.Infrastructure.Provider.SharedServicesProvider.ProvidePushNotifications();
        }

        public static PlayerDetails PlayerDetails()
        {
            return Shared.Infrastructure.Provider.SharedServicesProvider.ProvidePlayerDetails();
        }

        public static ApplicationLanguage ApplicationLanguage()
        {
            // The first call creates the Unity-backed language source. InitializeTranslator and
            // GameLanguageService both read this same instance.
            return applicationLanguage ?? (applicationLanguage = new UnityApplicationLanguage());
        }

        public static SessionStore SessionStore()
        {
            return Shared.Infrastructure.Provider.SharedServicesProvider.ProvideSessionStore();
        }

        public static SystemClock Clock()
        {
            return clock ?? (clock = new SystemClock());
        }

        public static Metrics Metrics()
        {
            return Shared.Infrastructure.Provider.SharedServicesProvider.ProvideMetrics();
        }

        public static Shared.Infrastructure.ErrorReporter ErrorReporter()
        {
            // Built once with the Metrics object the shared provider returns at that first call.
            // Later Metrics() results are not passed in again.
            return errorReporter ?? (errorReporter = new Shared.Infrastructure.ErrorReporter(Metrics()));
        }

        public static UniqueIdProvider UniqueIdProvider()
        {
            return Shared.Infrastructure.Provider.SharedServicesProvider.ProvideUniqueIdProvider();
        }

        public static InventoryGateway InventoryGateway()
        {
            // Like most gateways here, this one takes the shared UrlResolver and HttpGateway, so a
            // change to either provider affects all of them. This one and ProgressGateway also
            // receive the shared FeatureChecker.
            return inventoryApiGateway ?? (inventoryApiGateway =
                       new HttpInventoryApiGateway(UrlResolver(), HttpGateway(), FeatureChecker()));
        }

        public static ApiEnvironments ApiEnvironments()
        {
            return Shared.Infrastructure.Provider.SharedServicesProvider.ProvideApiEnvironments();
        }

        public static FacebookImageRepository FacebookImageRepository()
        {
            // Wraps the cached gateway from the accessor below, so both accessors end up sharing
            // one gateway instance.
            return facebookImageRepository ?? (facebookImageRepository =
                       new FacebookImageRepository(FacebookGateway()));
        }

        public static FacebookGateway FacebookGateway()
        {
            return facebookGateway ?? (facebookGateway = new HttpFacebookGateway());
        }

        public static SettingsGateway SettingsGateway()
        {
            // Created on first use from the same UrlResolver and HttpGateway pair. Settings reads
            // and writes elsewhere go through SettingsRepository, which comes from the shared
            // provider instead.
            return settingsGateway ?? (settingsGateway = new HttpSettingsApiGateway(UrlResolver(), HttpGateway()));
        }

        public static SettingsRepository SettingsRepository()
        {
            return Shared.Infrastructure.Provider.SharedServicesProvider.ProvideSettingsRepository();
        }

        public static AuthenticationGateway AuthenticationGateway()
        {
            return
                Garvotor.Sylania.Shared.Infrastructure.Provider.SharedServicesProvider.ProvideAuthenticationGateway();
        }

        public static FriendsGateway FriendsGateway()
        {
            // Unlike the other HTTP gateways, it takes ApiEnvironments rather than UrlResolver,
            // together with GetId from the shared PlayerDetails.
            return friendsGateway ?? (friendsGateway = new HttpFriendsGateway(ApiEnvironments(), PlayerDetails().GetId,
                                                       HttpGateway()));
        }

        public static ProgressGateway ProgressGateway()
        {
            return progressGateway ?? (progressGateway = new HttpProgressGateway(UrlResolver(), HttpGateway(),
                                                             FeatureChecker()));
        }

        public static ABTestingGateway ABTestingGateway()
        {
            // Caches the first gateway that CreateABTestingGateway returns. The
            // production/fake-tag choice is therefore fixed at the first call, even if the toggle
            // changes later.
            return abTestingGateway ?? (abTestingGateway = CreateABTestingGateway());
        }

        public static Garvotor.Sylania.Shared.Core.Service.FeatureChecker FeatureChecker()
        {
            return Shared.Infrastructure.Provider.SharedServicesProvider.ProvideFeatureChecker();
        }

        /// <summary>
        /// Returns the cached service after the first call. The four arguments are used only on
        /// that call and are ignored afterwards.
        /// </summary>
        public static AuthenticationService AuthenticationService(AppboyLogin appboyCampaign,
            Social.Core.Domain.TeamsAuthenticationService teamsAuthenticationService,
            FriendInvitationService friendInvitationService,
            AuthenticationFeatureCheckerGateway authenticationFeatureCheckerGateway)
        {
            // These two provider calls run on every call, before the null check, even when the
            // cached service is returned.
            var subscriptionsService = ShopSubscriptionsServiceProvider.ProvideSubscriptionsService();
            var shopService = ShopServicesProvider.ProvideShopService();
            // Passes CreateABTestingGateway() rather than ABTestingGateway(). The service
            // therefore gets its own gateway instance, chosen by the same rule, instead of the
            // cached one. TutorialService() and AppSettingsService() are the cached instances.
            return authenticationService ?? (authenticationService = new AuthenticationService(PlayerDetails(),
                                                 appboyCampaign,
                                                 teamsAuthenticationService,
                                                 AddUserNameIntoSocialModule(),
                                                 shopService,
                                                 friendInvitationService,
                                                 subscriptionsService, AppSettingsService(),
                                                 CreateABTestingGateway(), authenticationFeatureCheckerGateway, TutorialService()));
        }

        public static BattleRepository BattleRepository()
        {
            return battleRepository ?? (battleRepository = new InMemoryBattleRepository());
        }

        public static StreaksModeGateway StreaksModeGateway()
        {
            return streaksModeGateway ?? (streaksModeGateway = new HttpStreaksModeApiGateway(UrlResolver(),
                                                                    HttpGateway()));
        }

        /// <summary>
        /// Private and used only by CreateAppSettingsService. Other code reaches app settings
        /// through AppSettingsService.
        /// </summary>
        private static AppSettingsGateway AppSettingsGateway()
        {
            return appSettingsGateway ?? (appSettingsGateway = new HttpAppSettingsGateway(UrlResolver(), HttpGateway()));
        }

        public static AppSettingsService AppSettingsService()
        {
            return appSettingsService ?? (appSettingsService = CreateAppSettingsService());
        }

        private static AppSettingsService CreateAppSettingsService()
        {
            // Builds the service over an in-memory repository that reads through the cached
            // app-settings gateway. It runs only once, because AppSettingsService stores the
            // result.
            var repository = new InMemoryAppSettingsRepository(AppSettingsGateway());

            return new AppSettingsService(repository);
        }

        private static AddUserNameIntoSocialModule AddUserNameIntoSocialModule()
        {
            // Shares the PlayerDetails instance from the shared provider with
            // AuthenticationService, into which this object is passed.
            return addUserNameIntoSocialModule ?? (addUserNameIntoSocialModule =
                       new AddUserNameIntoSocialModule(PlayerDetails()));
        }

        private static ABTestingGateway CreateABTestingGateway()
        {
            // Returns the HTTP gateway in production, and also outside production unless the debug
            // fake-tag toggle is on. For example, non-production with UsingFakeTag() true gives
            // LocalAbTestingGateway. Because || short-circuits, DebugToggles() is not called in
            // production, so that object is not created there. Every call builds a new gateway;
            // only ABTestingGateway() caches one.
            return ClientEnvironment.IsProd() || !DebugToggles().UsingFakeTag()
                ? new HttpABTestingGateway(HttpGateway(), UrlResolver(), PlayerDetails(), Metrics())
                : new LocalAbTestingGateway();
        }

        public static UrlResolver UrlResolver()
        {
            return Shared.Infrastructure.Provider.SharedServicesProvider.ProvideUrlResolver();
        }

        public static HttpGateway HttpGateway()
        {
            return Shared.Infrastructure.Provider.SharedServicesProvider.ProvideHttpGateway();
        }

        public static ResetAnotherChance ResetAnotherChanceUses()
        {
            // Uses the cached gold and video use repositories, so resets act on the same instances
            // the two accessors below hand out.
            return resetAnotherChance ?? (resetAnotherChance = new ResetAnotherChance(AnotherChanceUsesByGoldRepository(), AnotherChanceUsesRepositoryByVideo()));
        }

        public static UnityAnotherChanceUsesByGoldRepository AnotherChanceUsesByGoldRepository()
        {
            return anotherChanceUsesRepository ?? (anotherChanceUsesRepository = new UnityAnotherChanceUsesByGoldRepository());
        }

        public static UnityAnotherChanceUsesByVideoRepository AnotherChanceUsesRepositoryByVideo()
        {
            return anotherChanceUsesRepositoryByVideo ??
                   (anotherChanceUsesRepositoryByVideo = new UnityAnotherChanceUsesByVideoRepository());
        }

        /// <summary>
        /// Sets up the translator with the application's translator language code. If the
        /// translator has no entry for that code, it falls back to the default language.
        /// </summary>
        public static void InitializeTranslator()
        {
            // Returns immediately once an earlier call has completed successfully.
            if (translatorInitialized) return;

            var applicationLanguage = ApplicationLanguage();
            try
            {
                TranslatorProvider.InitTranslator(applicationLanguage.GetLanguageCodeForTranslator());
            }
            catch (LanguageNotFoundException e)
            {
                // Only LanguageNotFoundException triggers the fallback. Any other exception, or an
                // exception from the fallback call itself, propagates and leaves
                // translatorInitialized false, so a later call starts again from the top.
                UnityEngine.Debug.Log("Language not found:" + e.Message);
                TranslatorProvider.InitTranslator(applicationLanguage.GetDefault());
            }

            // Reached only after one of the two InitTranslator calls has returned normally.
            translatorInitialized = true;
        }

        public static TutorialEventPublisher TutorialEventPublisher()
        {
            return tutorialEventPublisher ??
                (tutorialEventPublisher = new ShowTutorialEventPublisher());
        }

        public static TutorialService TutorialService()
        {
            // Combines the tutorial repository from UnityInfrastructureFactory with this class's
            // TutorialStorage() and the shared Metrics(). The storage passed in is the same
            // instance TutorialStorage() gives to other callers.
            return tutorialService ??
                   (tutorialService = new TutorialService(UnityInfrastructureFactory.TutorialRepository(),
                       TutorialStorage(), Metrics()));
        }

        public static GameLanguageService GameLanguageService()
        {
            // Reads the language through the same cached ApplicationLanguage instance that the
            // translator setup uses.
            return gameLanguageService ?? (gameLanguageService = new UnityGameLanguageService(ApplicationLanguage()));
        }

        public static MinishopService MinishopService(InventoryService inventoryService, IsPowerUpLockedGateway isPowerUpLockedGateway)
        {
            // The arguments are used only on the first call. Later calls return the service built
            // with the first inventory service and power-up lock gateway, whatever is passed.
            return minishopService ?? (minishopService = new MinishopService(inventoryService, AppSettingsService(), isPowerUpLockedGateway));
        }

        public static Sylania.Tutorial.TutorialStorage TutorialStorage()
        {
            return tutorialStorage ?? (tutorialStorage = new Sylania.Tutorial.UnityTutorialStorage());
        }

        public static MinishopGateway MinishopGateway()
        {
            return minishopGateway ?? (minishopGateway =
                                           new HttpMinishopApiGateway(UrlResolver(), HttpGateway()));
        }

        public static FeaturesService FeaturesService(InventoryService inventoryService)
        {
            // The same first-call rule applies here: the first inventory service passed is wrapped
            // and kept, and later arguments are ignored.
            return featuresService ??
                (featuresService =
                    new FeaturesInventoryService(inventoryService));
        }

        public static BattleRulesService BattleRulesService()
        {
            // Built over the cached repository from BattleRulesRepository(), so the service and
            // direct callers of that accessor share one repository.
            return battleRulesService ??
                   (battleRulesService = new BattleRulesService(BattleRulesRepository()));
        }

        public static BattleRulesRepository BattleRulesRepository()
        {
            return battleRulesRepository ?? (battleRulesRepository = new UnityBattleRulesRepository());
        }

        public static PendingGuessesRepository PendingGuessRepository()
        {
            // The accessor is named PendingGuessRepository, singular, while its field is
            // pendingGuessesRepository. The first call creates the Unity-backed instance.
            return pendingGuessesRepository ?? (pendingGuessesRepository = new UnityPendingGuessRepository());
        }

        public static IScheduler BattleDelayScheduler()
        {
            // Nothing is cached here. Each call returns UniRx's current default scheduler for
            // time-based operations.
            return UniRx.Scheduler.DefaultSchedulers.TimeBasedOperations;
        }

        public static Garvotor.Sylania.BattleMode.Core.Domain.Ads.BattleAdsRepository BattleAdsRepository()
        {
            return battleAdsRepository ?? (battleAdsRepository = new InMemoryBattleAdsRepository());
        }


        public static InvitationGateway InvitationGateway()
        {
            return invitationGateway ?? (invitationGateway = new HTTPInvitationGateway(UrlResolver(), HttpGateway()));
        }

        public static FirebaseDynamicLinks FirebaseDynamicLinks()
        {
            // Built once, using the Metrics and PlayerDetails that the shared provider returns at
            // the first call.
            return firebaseDynamicLinksService ??
                   (firebaseDynamicLinksService = new FirebaseDynamicLinks(Metrics(), PlayerDetails()));
        }

        public static CustomURLDynamicLinks CustomUrlDynamicLinks()
        {
            // Keeps the PlayerDetails obtained at the first call, in the same way as the
            // dynamic-links accessor above.
            return customUrlDeepLinkServiceService ?? (customUrlDeepLinkServiceService = new CustomURLDynamicLinks(PlayerDetails()));
        }

        public static DebugToggles DebugToggles()
        {
            // The single DebugToggles instance for this class. CreateABTestingGateway reads its
            // fake-tag flag outside production.
            return debugToggles ?? (debugToggles = new DebugToggles());
        }

        public static RewardGateway RewardGateway()
        {
            return rewardGateway ?? (rewardGateway = new HttpVideoRewardGateway(UrlResolver(), HttpGateway()));
        }

        public static EloRatingGateway EloRatingGateway()
        {
            return eloRatingGateway ?? (eloRatingGateway = new HTTPEloRatingGateway(UrlResolver(), HttpGateway()));
        }

        public static EloRatingRepository EloRatingRepository()
        {
            // A separate in-memory object from EloRatingGateway; nothing in this class connects
            // the two.
            return eloRatingRepository ?? (eloRatingRepository = new InMemoryEloRatingRepository());
        }


        public static LuckySpinGateway LuckySpinGateway()
        {
            // Created lazily from the shared UrlResolver and HttpGateway, like the other HTTP
            // gateways here.
            return luckySpinGateway ?? (luckySpinGateway = new HttpLuckySpinGateway(UrlResolver(), HttpGateway()));
        }

    }
}
