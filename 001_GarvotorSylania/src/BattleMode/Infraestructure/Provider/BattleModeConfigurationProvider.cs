/*
 * Acts as a static registry for battle mode: startup code hands in each outside collaborator
 * through a Set method, which stores it in a static field, and the presenter and service providers
 * later read it back through the matching Provide method. The fields are shared by the whole
 * application, a later Set call replaces the earlier value, and no method checks for null. The
 * other providers read these values while they construct objects, so each Set call has to run
 * before the first Provide call whose result matters. Objects built earlier keep whatever value
 * they were given at that time.
 */
using Garvotor.Sylania.BattleMode.Core.Actions;
using Garvotor.Sylania.BattleMode.Presentation;
using Garvotor.Sylania.BattleMode.Presentation.Navigators;
using Garvotor.Sylania.BattleMode.Shared;
using Garvotor.Sylania.Loader.UnityDelivery;
using Garvotor.Sylania.Minishop.Presentation;
using Garvotor.Sylania.QuestionDisplayOld.Presentation;
using Garvotor.Sylania.Shared.Core;
using Garvotor.Sylania.Shared.Core.Service;
using Garvotor.Sylania.Shared.Infrastructure;
using Garvotor.Sylania.Shared.Infrastructure.Provider;
using Garvotor.Sylania.Shared.Presentation.Widgets;
using Garvotor.Sylania.Shared.UnityDelivery;
using Garvotor.Sylania.Shared.UnityDelivery.Modals;
using Garvotor.Sylania.Tutorial.Presentation.Events;
using Garvotor.Sylania.Tutorial.UnityDelivery.Views;
using Garvotor.Translation;
using Functional.Maybe;
using System;
using UniRx;

namespace Garvotor.Sylania.BattleMode.Infraestructure.Provider
{
    /// <summary>
    /// Being static, there is exactly one registry and no instance to pass around; the only way to
    /// change an entry is to call its setter again.
    /// </summary>
    public static class BattleModeConfigurationProvider
    {
        /// <summary>
        /// Each class-typed field stays null until its setter runs, and the matching Provide method
        /// hands back that null unchanged if it is called too early.
        /// </summary>
        private static BattleFeatureCheckerGateway FeatureChecker;
        private static BattlePlayerDetailsGateway PlayerDetails;
        private static BattleEloRatingGateway eloRatingGateway;
        private static BattleInventoryGateway inventoryGateway;
        private static BattleAnotherChanceGateway battleAnotherChanceGateway;
        private static BattlePowerUpsGateway BattlePowerUpsGateway;
        private static BattleOutOfLivesPopupGateway OutOfLivesPopupGateway;
        /// <summary>
        /// The field name differs from its accessors: SetNavigatorGateway writes it and
        /// ProvideNavigatorGateway reads it.
        /// </summary>
        private static BattleModeNavigatorGateway battleApplicationNavigator;
        private static BattleAppConfigGateway AppConfigGateway;
        private static BattleInterstitialGateway InterstitialGateway;
        private static BattleQuestionServiceGateway QuestionServiceGateway;
        private static BattleAnswerGateway BattleAnswerGateway;
        private static BattleQuestionNavigator BattleQuestionNavigator;
        private static TryToUseAnotherChance TryToUseAnotherChance;
        private static BattleModeShopPopupGateway BattleModeShopPopupGateway;
        private static Garvotor.Sylania.Shared.Infrastructure.Metrics Metrics;
        private static Translator Translator;
        private static SoundPlayer SoundPlayer;
        private static LoaderView LoaderView;
        /// <summary>
        /// Stored as the concrete Subject but handed out only as an IObserver through
        /// ProvideErrorPublisher, so callers holding that return type can push errors but not
        /// subscribe to them.
        /// </summary>
        private static Subject<Exception> ErrorPublisher;
        private static UrlResolver UrlResolver;
        private static HttpGateway HttpGateway;
        private static TutorialEventPublisher TutorialEventPublisher;
        private static MinishopWidgetPresenterFactory MinishopWidgetPresenterFactory;
        private static QuestionWarehouse.Core.Domain.Services.QuestionService QuestionService;
        private static GameLanguageService GameLanguageService;
        private static Clock Clock;
        private static GameSettingsWidgetPresenterFactory GameSettingsWidgetPresenterFactory;
        private static ModalWidget ModalWidget;
        /// <summary>
        /// Wrapped in Maybe so that a missing tutorial view is an empty Maybe rather than a null
        /// reference.
        /// </summary>
        private static Maybe<UnityTutorialView> TutorialView;
        private static QuestionView QuestionView;

        public static void SetMetrics(Garvotor.Sylania.Shared.Infrastructure.Metrics metrics)
        {
            Metrics = metrics;
        }

        /// <summary>
        /// Internal, unlike most readers here, so only this assembly can read it;
        /// BattleQuestionPresenter and the metrics and ads service factories in
        /// BattleModeServiceProvider receive this instance.
        /// </summary>
        internal static Garvotor.Sylania.Shared.Infrastructure.Metrics ProvideMetrics()
        {
            return Metrics;
        }

        public static void SetFeatureChecker(BattleFeatureCheckerGateway featureChecker)
        {
            FeatureChecker = featureChecker;
        }

        /// <summary>
        /// Internal reader; EndOfBattleModalPresenter receives this checker when its For overload
        /// runs.
        /// </summary>
        internal static BattleFeatureCheckerGateway ProvideFeatureChecker()
        {
            return FeatureChecker;
        }

        public static void SetTranslator(Translator translator)
        {
            Translator = translator;
        }

        /// <summary>
        /// Internal reader; the rules modal, the resign friendly battle modal, the content
        /// presenter factory and BattleModePresenter all receive this one translator.
        /// </summary>
        internal static Translator ProvideTranslator()
        {
            return Translator;
        }

        public static void SetSoundPlayer(SoundPlayer soundPlayer)
        {
            SoundPlayer = soundPlayer;
        }

        /// <summary>
        /// Internal reader like the ones above it.
        /// </summary>
        internal static SoundPlayer ProvideSoundPlayer()
        {
            return SoundPlayer;
        }

        public static void SetLoaderView(LoaderView loaderView)
        {
            LoaderView = loaderView;
        }

        /// <summary>
        /// Internal reader; the same loader view is given to the category modal, the lobby widget
        /// factory, BattleModePresenter and BattleQuestionPresenter.
        /// </summary>
        internal static LoaderView ProvideLoaderView()
        {
            return LoaderView;
        }

        public static void SetPlayerDetails(BattlePlayerDetailsGateway playerDetails)
        {
            PlayerDetails = playerDetails;
        }

        /// <summary>
        /// Read by several presenters and by the metrics service factory, so it should be set
        /// before any of them is built.
        /// </summary>
        public static BattlePlayerDetailsGateway ProvidePlayerDetails()
        {
            return PlayerDetails;
        }

        public static void SetErrorPublisher(Subject<Exception> errorPublisher)
        {
            ErrorPublisher = errorPublisher;
        }

        /// <summary>
        /// Returns the Subject stored by SetErrorPublisher typed as IObserver&lt;Exception&gt;, so
        /// through this method callers can only report errors; whoever subscribes needs the Subject
        /// passed to the setter.
        /// </summary>
        public static IObserver<Exception> ProvideErrorPublisher()
        {
            return ErrorPublisher;
        }

        public static void SetUrlResolver(UrlResolver urlResolver)
        {
            UrlResolver = urlResolver;
        }

        /// <summary>
        /// Read inside the HttpBattleGateway factory in BattleModeServiceProvider together with
        /// ProvideHttpGateway, so both must be set before that factory runs.
        /// </summary>
        public static UrlResolver ProvideUrlResolver()
        {
            return UrlResolver;
        }

        public static void SetHttpGateway(HttpGateway httpGateway)
        {
            HttpGateway = httpGateway;
        }

        public static HttpGateway ProvideHttpGateway()
        {
            return HttpGateway;
        }

        public static void SetTutorialEventPublisher(TutorialEventPublisher tutorialEventPublisher)
        {
            TutorialEventPublisher = tutorialEventPublisher;
        }

        public static TutorialEventPublisher ProvideTutorialEventPublisher()
        {
            return TutorialEventPublisher;
        }

        public static void SetMinishopPresenterFactory(MinishopWidgetPresenterFactory minishopWidgetPresenterFactory)
        {
            MinishopWidgetPresenterFactory = minishopWidgetPresenterFactory;
        }

        /// <summary>
        /// The same factory instance goes to the category modal presenter and the lobby widget
        /// presenter factory.
        /// </summary>
        public static MinishopWidgetPresenterFactory ProvideMinishopWidgetPresenterFactory()
        {
            return MinishopWidgetPresenterFactory;
        }

        public static void SetGameLanguageService(GameLanguageService gameLanguageService)
        {
            GameLanguageService = gameLanguageService;
        }

        public static GameLanguageService ProvideGameLanguageService()
        {
            return GameLanguageService;
        }

        public static void SetBattleEloRatingGateway(BattleEloRatingGateway battleEloRatingGateway)
        {
            eloRatingGateway = battleEloRatingGateway;
        }

        /// <summary>
        /// Read by the lobby widget presenter factory along with the inventory and out-of-lives
        /// gateways below.
        /// </summary>
        public static BattleEloRatingGateway ProvideBattleEloRatingGateway()
        {
            return eloRatingGateway;
        }

        public static void SetBattleInventoryGateway(BattleInventoryGateway battleInventoryGateway)
        {
            inventoryGateway = battleInventoryGateway;
        }

        public static BattleInventoryGateway ProvideBattleInventoryGateway()
        {
            return inventoryGateway;
        }

        public static void SetOutOfLivesPopupGateway(BattleOutOfLivesPopupGateway outOfLivesPopupGateway)
        {
            OutOfLivesPopupGateway = outOfLivesPopupGateway;
        }

        /// <summary>
        /// Named ProvideOutOfLivesGateway although the setter is SetOutOfLivesPopupGateway; both
        /// use the same field.
        /// </summary>
        public static BattleOutOfLivesPopupGateway ProvideOutOfLivesGateway()
        {
            return OutOfLivesPopupGateway;
        }

        public static void SetAppConfigGateway(BattleAppConfigGateway appConfigService)
        {
            AppConfigGateway = appConfigService;
        }

        public static BattleAppConfigGateway ProvideAppConfigGateway()
        {
            // Shared by BattleModePresenter and the ads service factory.
            return AppConfigGateway;
        }

        public static void SetAnotherChanceGateway(BattleAnotherChanceGateway battleAnotherChanceGateway)
        {
            // The parameter has the same name as the field, so the field is qualified with the
            // class name; an unqualified assignment would write the parameter to itself and leave
            // the field null.
            BattleModeConfigurationProvider.battleAnotherChanceGateway = battleAnotherChanceGateway;
        }

        /// <summary>
        /// BattleModePresenter and BattleQuestionPresenter both receive this gateway, so they work
        /// with the same another-chance state holder.
        /// </summary>
        public static BattleAnotherChanceGateway ProvideAnotherChanceGateway()
        {
            return battleAnotherChanceGateway;
        }

        public static void SetClock(Clock clock)
        {
            Clock = clock;
        }

        /// <summary>
        /// Read only when the ads service factory in BattleModeServiceProvider runs.
        /// </summary>
        public static Clock ProvideClock()
        {
            return Clock;
        }

        public static void SetGameSettingsWidgetPresenterFactory(GameSettingsWidgetPresenterFactory gameSettingsWidgetPresenterFactory)
        {
            GameSettingsWidgetPresenterFactory = gameSettingsWidgetPresenterFactory;
        }

        public static GameSettingsWidgetPresenterFactory ProvideGameSettingsWidgetPresenterFactory()
        {
            return GameSettingsWidgetPresenterFactory;
        }

        public static void SetModalWidget(ModalWidget modalWidget)
        {
            ModalWidget = modalWidget;
        }

        /// <summary>
        /// Returns the widget stored by SetModalWidget; each resign friendly battle modal is built
        /// around this one shared widget.
        /// </summary>
        public static ModalWidget ProvideGeneralModal()
        {
            return ModalWidget;
        }

        public static void SetTutorialView(Maybe<UnityTutorialView> tutorialView)
        {
            TutorialView = tutorialView;
        }

        /// <summary>
        /// Returns the Maybe exactly as stored, so any empty case is left for the caller to handle.
        /// </summary>
        public static Maybe<UnityTutorialView> ProvideTutorialView()
        {
            return TutorialView;
        }

        public static void SetQuestionView(QuestionView questionView)
        {
            QuestionView = questionView;
        }

        public static QuestionView ProvideQuestionView()
        {
            return QuestionView;
        }

        public static void SetPowerUpsGateway(BattlePowerUpsGateway battlePowerUpsGateway)
        {
            BattlePowerUpsGateway = battlePowerUpsGateway;
        }

        public static BattlePowerUpsGateway ProvidePowerUpsGateway()
        {
            return BattlePowerUpsGateway;
        }

        /// <summary>
        /// The setter is internal while the reader is public: only this assembly can register the
        /// navigator gateway, but any code can read it.
        /// </summary>
        internal static void SetNavigatorGateway(BattleModeNavigatorGateway navigatorGateway)
        {
            battleApplicationNavigator = navigatorGateway;
        }

        public static BattleModeNavigatorGateway ProvideNavigatorGateway()
        {
            return battleApplicationNavigator;
        }

        /// <summary>
        /// Internal setter like SetNavigatorGateway.
        /// </summary>
        internal static void SetInterstitialGateway(BattleInterstitialGateway interstitialGateway)
        {
            InterstitialGateway = interstitialGateway;
        }

        /// <summary>
        /// The ads service factory reads this twice, once for each of its first two parameters.
        /// </summary>
        public static BattleInterstitialGateway ProvideBattleInterstitialGateway()
        {
            return InterstitialGateway;
        }

        /// <summary>
        /// Internal setter; the reader below is public.
        /// </summary>
        internal static void SetBattleQuestionServiceGateway(BattleQuestionServiceGateway battleQuestionServiceGateway)
        {
            QuestionServiceGateway = battleQuestionServiceGateway;
        }

        public static BattleQuestionServiceGateway ProvideQuestionServiceGateway()
        {
            return QuestionServiceGateway;
        }

        public static void SetBattleAnswerGateway(BattleAnswerGateway battleAnswerGateway)
        {
            BattleAnswerGateway = battleAnswerGateway;
        }

        /// <summary>
        /// This gateway, the question navigator, TryToUseAnotherChance and the shop popup gateway
        /// below are all read by the BattleQuestionView overload of
        /// BattleModePresenterProvider.For.
        /// </summary>
        public static BattleAnswerGateway ProvideBattleAnswerGateway()
        {
            return BattleAnswerGateway;
        }

        public static void SetBattleQuestionNavigator(BattleQuestionNavigator battleQuestionNavigator)
        {
            BattleQuestionNavigator = battleQuestionNavigator;
        }

        public static BattleQuestionNavigator ProvideBattleQuestionNavigator()
        {
            return BattleQuestionNavigator;
        }

        public static void SetTryToUseAnotherChance(TryToUseAnotherChance tryToUseAnotherChance)
        {
            TryToUseAnotherChance = tryToUseAnotherChance;
        }

        public static TryToUseAnotherChance ProvideTryToUseAnotherChance()
        {
            return TryToUseAnotherChance;
        }

        public static void SetBattleModeShopPopupGateway(BattleModeShopPopupGateway battleModeShopPopupGateway)
        {
            BattleModeShopPopupGateway = battleModeShopPopupGateway;
        }

        public static BattleModeShopPopupGateway ProvideBattleModeShopPopupGateway()
        {
            return BattleModeShopPopupGateway;
        }
    }
}
