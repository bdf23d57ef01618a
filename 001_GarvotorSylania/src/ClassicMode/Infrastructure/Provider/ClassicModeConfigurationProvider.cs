/*
 * Exposes the Classic Mode's shared dependencies through one static façade over
 * DependencyProvider. Set stores an object, and every Provide method reads one back with
 * DependencyProvider.Get. Nothing here builds an instance, so each type asked for must be stored
 * before its Provide method runs. Several methods look up a concrete type but return it as a
 * broader one, so the concrete type is what has to be stored. The presenter and service providers
 * in the same namespace call these methods to wire presenters and lazily built services.
 */
using Garvotor.Sylania.Ads.Core.Services;
using Garvotor.Sylania.AnotherChance.Core.Domain;
using Garvotor.Sylania.AnotherChance.Presentation;
using Garvotor.Sylania.AppSettings.Core.Domain.Services;
using Garvotor.Sylania.Authentication.Core;
using Garvotor.Sylania.ClassicMode.Presentation.Widget.CrownsCounter;
using Garvotor.Sylania.ClassicMode.Shared;
using Garvotor.Sylania.ClassicMode.UnityDelivery.Modals;
using Garvotor.Sylania.Friends.Core.Actions;
using Garvotor.Sylania.GamesScreen.Presentation.Services;
using Garvotor.Sylania.Inventory.Core.Actions;
using Garvotor.Sylania.Inventory.Core.Domain;
using Garvotor.Sylania.Loader.UnityDelivery;
using Garvotor.Sylania.Minishop.Presentation;
using Garvotor.Sylania.PowerUps.Actions;
using Garvotor.Sylania.PowerUps.Core.Domain;
using Garvotor.Sylania.Progress.Core.Actions;
using Garvotor.Sylania.Shared.Core.Service;
using Garvotor.Sylania.Shared.Infrastructure;
using Garvotor.Sylania.Shared.Infrastructure.Provider;
using Garvotor.Sylania.Shared.Presentation.Navigation;
using Garvotor.Sylania.Shared.Presentation.Widgets;
using Garvotor.Sylania.Shared.UnityDelivery;
using Garvotor.Sylania.Shared.UnityDelivery.Modals;
using Garvotor.Sylania.Shared.UnityDelivery.Widgets.Roulette.Infrastructure;
using Garvotor.Sylania.Tutorial.Domain;
using Garvotor.Sylania.Tutorial.Presentation.Events;
using Garvotor.Sylania.VideoReward.Core.Actions;
using Garvotor.Translation;
using UniRx;
using Functional.Maybe;
using Garvotor.Sylania.Shared.Core;
using Garvotor.Sylania.PowerUps;
using Garvotor.Sylania.Tutorial.UnityDelivery.Views;
using roulette.Assets.Package.Scripts.Garvotor.Sylania.Roulettes.Core.Domain.Actions;

namespace Garvotor.Sylania.ClassicMode.Infrastructure.Provider
{
    /// <summary>
    /// Stateless: all state lives in DependencyProvider, so these methods return whatever was
    /// stored there, however many times they are called.
    /// </summary>
    public static class ClassicModeConfigurationProvider
    {
        /// <summary>
        /// Hands the object to DependencyProvider.Set unchanged, with T inferred from the argument
        /// at the call site. The later Get calls ask for exact types such as
        /// ForegroundSpinnerLoaderView or Subject&lt;System.Exception&gt;, so objects must be
        /// stored in a way those lookups can find.
        /// </summary>
        public static void Set<T>(T singletonObj){
            DependencyProvider.Set(singletonObj);
        }

        public static PlayerDetails ProvidePlayerDetails()
        {
            return DependencyProvider.Get<PlayerDetails>();
        }

        /// <summary>
        /// Looks up ForegroundSpinnerLoaderView, not LoaderView, and widens it on return. Storing
        /// some other LoaderView subtype would not satisfy this lookup.
        /// </summary>
        public static LoaderView ProvideLoaderView()
        {
            return DependencyProvider.Get<ForegroundSpinnerLoaderView>();
        }

        /// <summary>
        /// The Metrics type is spelled out in full so the lookup and the return type name the same
        /// Shared.Infrastructure class. The method is internal, so only this assembly can reach it.
        /// </summary>
        internal static Garvotor.Sylania.Shared.Infrastructure.Metrics ProvideMetrics()
        {
            return DependencyProvider.Get<Garvotor.Sylania.Shared.Infrastructure.Metrics>();
        }

        /// <summary>
        /// The stored object is a UniRx Subject, but callers get it only as an IObserver. They can
        /// push exceptions into it but cannot subscribe through this reference. Whoever registered
        /// the Subject keeps the observable side.
        /// </summary>
        public static UniRx.IObserver<System.Exception> ProvideErrorPublisher()
        {
            return DependencyProvider.Get<Subject<System.Exception>>();
        }

        public static GameLanguageService ProvideGameLanguageService()
        {
            return DependencyProvider.Get<GameLanguageService>();
        }

        public static ClassicModeFeatureChecker ProvideFeatureChecker()
        {
            return DependencyProvider.Get<ClassicModeFeatureChecker>();
        }

        public static UrlResolver ProvideUrlResolver()
        {
            return DependencyProvider.Get<UrlResolver>();
        }

        public static HttpGateway ProvideHttpGateway()
        {
            return DependencyProvider.Get<HttpGateway>();
        }

        public static GameSettingsWidgetPresenterFactory ProvideGameSettingsWidgetPresenterFactory()
        {
            return DependencyProvider.Get<GameSettingsWidgetPresenterFactory>();
        }

        /// <summary>
        /// Returns the API-backed implementation, RetrieveUserProgressFromApi, typed as
        /// RetrieveUserProgress. The crowns counter presenter gets its progress through this
        /// method.
        /// </summary>
        public static RetrieveUserProgress ProvideRetrieveUserProgressFromApi()
        {
            return DependencyProvider.Get<RetrieveUserProgressFromApi>();
        }

        public static RetrieveNextLevel ProvideRetrieveNextLevel()
        {
            return DependencyProvider.Get<RetrieveNextLevel>();
        }

        public static RouletteFactory ProvideRouletteFactory()
        {
            return DependencyProvider.Get<RouletteFactory>();
        }

        public static SoundPlayer ProvideSoundPlayer()
        {
            return DependencyProvider.Get<SoundPlayer>();
        }

        public static Translator ProvideTranslator(){
            return DependencyProvider.Get<Translator>();
        }

        public static Navigator ProvideNavigator()
        {
            return DependencyProvider.Get<Navigator>();
        }

        public static MinishopWidgetPresenterFactory ProvideMinishopPresenterFactory()
        {
            return DependencyProvider.Get<MinishopWidgetPresenterFactory>();
        }

        public static RewardedVideoService ProvideRewardedVideoService()
        {
            return DependencyProvider.Get<RewardedVideoService>();
        }

        public static AddReward ProvideAddReward()
        {
            return DependencyProvider.Get<AddReward>();
        }

        public static AddCrowns ProvideAddCrowns()
        {
            return DependencyProvider.Get<AddCrowns>();
        }

        public static SubstractCurrency ProvideSubstractCurrency()
        {
            return DependencyProvider.Get<SubstractCurrency>();
        }

        public static ConsumablesRepository ProvideConsumablesRepository()
        {
            return DependencyProvider.Get<ConsumablesRepository>();
        }

        /// <summary>
        /// Returns the ResetAnotherChance action under a method name that mentions uses. The lookup
        /// type is ResetAnotherChance itself.
        /// </summary>
        public static ResetAnotherChance ProvideResetAnotherChanceUses(){
            return DependencyProvider.Get<ResetAnotherChance>();
        }

        public static AppSettingsService ProvideAppSettingsService()
        {
            return DependencyProvider.Get<AppSettingsService>();
        }

        /// <summary>
        /// Guess gateway for Classic questions. ProvideClassicQuestionServiceGateway below returns
        /// a separate type, ClassicQuestionServiceGateway.
        /// </summary>
        public static ClassicQuestionGuessServiceGateway ProvideQuestionGuessServiceGateway()
        {
            return DependencyProvider.Get<ClassicQuestionGuessServiceGateway>();
        }

        public static PowerUpsWidgetPresenterFactory ProvidePowerUpsWidgetPresenterFactory()
        {
            return DependencyProvider.Get<PowerUpsWidgetPresenterFactory>();
        }

        public static AnotherChancePresenter ProvideOldAnotherChancePresenter()
        {
            return DependencyProvider.Get<AnotherChancePresenter>();
        }

        public static ClassicModeAnotherChanceGateway ProvideAnotherChanceGateway()
        {
            return DependencyProvider.Get<ClassicModeAnotherChanceGateway>();
        }

        /// <summary>
        /// Looks up the general InterstitialService type. "Classic" appears only in the method
        /// name, so whatever InterstitialService is stored is what Classic Mode receives.
        /// </summary>
        public static InterstitialService ProvideClassicInterstitialService()
        {
            return DependencyProvider.Get<InterstitialService>();
        }

        public static TutorialEventPublisher ProvideTutorialEventPublisher()
        {
            return DependencyProvider.Get<TutorialEventPublisher>();
        }

        public static ClassicModeShopPopupGateway ProvideClassicModeShopPopupGateway()
        {
            return DependencyProvider.Get<ClassicModeShopPopupGateway>();
        }

        public static ClassicQuestionServiceGateway ProvideClassicQuestionServiceGateway()
        {
            return DependencyProvider.Get<ClassicQuestionServiceGateway>();
        }

        public static PowerUpsUsed ProvidePowerUpsUsed()
        {
            return DependencyProvider.Get<PowerUpsUsed>();
        }

        public static PowerUpService ProvidePowerUpService()
        {
            return DependencyProvider.Get<PowerUpService>();
        }

        /// <summary>
        /// The power-up lookups here and below each ask for their own concrete type, so each
        /// power-up has to be stored separately.
        /// </summary>
        public static BombPowerUp ProvideBombPowerUp()
        {
            return DependencyProvider.Get<BombPowerUp>();
        }

        /// <summary>
        /// Looks up OldExtraTimePowerUp, the type both fetched and returned, even though the method
        /// is named ProvideExtraTime.
        /// </summary>
        public static OldExtraTimePowerUp ProvideExtraTime()
        {
            return DependencyProvider.Get<OldExtraTimePowerUp>();
        }

        public static SkipQuestionPowerUp ProvideSkipQuestionPowerUp()
        {
            return DependencyProvider.Get<SkipQuestionPowerUp>();
        }

        public static DoubleGuessPowerUp ProvideDoubleGuessPowerUp()
        {
            return DependencyProvider.Get<DoubleGuessPowerUp>();
        }

        public static HasEnoughCurrency ProvideHasEnoughCurrency()
        {
            return DependencyProvider.Get<HasEnoughCurrency>();
        }

        public static AnotherChanceUsesRepository ProvideAnotherChanceUsesRepository()
        {
            // Looks up UnityAnotherChanceUsesByGoldRepository by its fully qualified name and
            // returns it as AnotherChanceUsesRepository. No other implementation stored under the
            // interface would be found.
            return DependencyProvider.Get<Garvotor.Sylania.AnotherChance.Infrastructure.UnityAnotherChanceUsesByGoldRepository>();
        }

        public static AutoAddFriendsOnPlay ProvideAutoAddFriendsOnPlay()
        {
            return DependencyProvider.Get<AutoAddFriendsOnPlay>();
        }

        public static ModalWidget ProvideModalWidget()
        {
            return DependencyProvider.Get<ModalWidget>();
        }

        /// <summary>
        /// Returns the LazyInit wrapper rather than a CategoryModal. Building the modal is left to
        /// whoever unwraps it, which BoardPresenter does through ProvideCategoryModal.
        /// </summary>
        public static LazyInit<CategoryModal> ProvideCategoryModal()
        {
            return DependencyProvider.Get<LazyInit<CategoryModal>>();
        }

        public static TutorialService ProvideTutorialService()
        {
            return DependencyProvider.Get<TutorialService>();
        }

        /// <summary>
        /// The stored value is a Maybe, so callers get an optional tutorial view and must handle
        /// the empty case themselves.
        /// </summary>
        public static Maybe<UnityTutorialView> ProvideTutorialView()
        {
            return DependencyProvider.Get<Maybe<UnityTutorialView>>();
        }

        public static GamesBadgeService ProvideGamesBadgeService()
        {
            return DependencyProvider.Get<GamesBadgeService>();
        }

        public static GetFriends ProvideGetFriends()
        {
            return DependencyProvider.Get<GetFriends>();
        }

        public static SearchUsers ProvideSearchUsers()
        {
            return DependencyProvider.Get<SearchUsers>();
        }

        public static GetActiveRoulette ProvideGetActiveRoulette()
        {
            return DependencyProvider.Get<GetActiveRoulette>();
        }

        public static GetNextRoulette ProvideGetNextRoulette()
        {
            return DependencyProvider.Get<GetNextRoulette>();
        }

        public static MarkActiveRoulette ProvideMarkActiveRoulette()
        {
            return DependencyProvider.Get<MarkActiveRoulette>();
        }

        public static GetRoulettes ProvideGetRoulettes()
        {
            return DependencyProvider.Get<GetRoulettes>();
        }

        /// <summary>
        /// Passed as the last constructor argument of BoardPresenter in
        /// ClassicModePresenterProvider.
        /// </summary>
        public static ClassicModeRoulettesCollectionGateway ProvideRoulettesCollectionGateway()
        {
            return DependencyProvider.Get<ClassicModeRoulettesCollectionGateway>();
        }
    }
}
