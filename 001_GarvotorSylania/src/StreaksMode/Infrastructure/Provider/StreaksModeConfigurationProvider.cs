/*
 * Central lookup for streaks-mode dependencies. Set registers an object with DependencyProvider
 * under the type T, and each Provide method fetches one by type with DependencyProvider.Get.
 * Nothing here constructs an object, so every type asked for must be registered before its Provide
 * method is called. The metrics, URL resolver and HTTP gateway lookups are internal to the
 * assembly, and the rest are public.
 */
using Garvotor.Sylania.Ads.Core.Services;
using Garvotor.Sylania.Inventory.Core.Domain;
using Garvotor.Sylania.Inventory.Presentation;
using Garvotor.Sylania.Loader.UnityDelivery;
using Garvotor.Sylania.Minishop.Presentation;
using Garvotor.Sylania.Shared.Core;
using Garvotor.Sylania.Shared.Core.Service;
using Garvotor.Sylania.Shared.Infrastructure;
using Garvotor.Sylania.Shared.Infrastructure.Provider;
using Garvotor.Sylania.Shared.Presentation.Widgets;
using Garvotor.Sylania.StreaksMode.Core;
using Garvotor.Sylania.StreaksMode.Core.Domain;
using Garvotor.Sylania.StreaksMode.Presentation;
using Garvotor.Sylania.StreaksMode.Shared;
using System;
using UniRx;

namespace Garvotor.Sylania.StreaksMode.Infrastructure.Provider
{
    public static class StreaksModeConfigurationProvider
    {
        /// <summary>
        /// T comes from the static type at the call site or from an explicit type argument, not
        /// from the runtime type of singletonObj. That T is the key later lookups must match.
        /// </summary>
        public static void Set<T>(T singletonObj)
        {
            DependencyProvider.Set<T>(singletonObj);
        }

        internal static Metrics ProvideMetrics()
        {
            return DependencyProvider.Get<Metrics>();
        }

        internal static UrlResolver ProvideUrlResolver()
        {
            return DependencyProvider.Get<UrlResolver>();
        }

        internal static HttpGateway ProvideHttpGateway()
        {
            return DependencyProvider.Get<HttpGateway>();
        }

        public static UniRx.IObserver<Exception> ProvideErrorPublisher()
        {
            // The error publisher is looked up as a UniRx Subject<Exception> and handed out only
            // through its IObserver side. Callers of this method can push errors but cannot
            // subscribe through it.
            return DependencyProvider.Get<Subject<Exception>>();
        }

        public static LoaderView ProvideLoaderView()
        {
            // The lookup key is the concrete ForegroundSpinnerLoaderView type, not LoaderView,
            // although the result is returned as LoaderView.
            return DependencyProvider.Get<ForegroundSpinnerLoaderView>();
        }

        public static StreaksGameRepository ProvideGameRepository()
        {
            // The game repository looked up here is what the action, presenter and power-up wiring
            // all pass around.
            return DependencyProvider.Get<StreaksGameRepository>();
        }

        public static GameLanguageService ProvideGameLanguageService()
        {
            return DependencyProvider.Get<GameLanguageService>();
        }

        public static StreaksInventoryGateway ProvideInventoryGateway()
        {
            return DependencyProvider.Get<StreaksInventoryGateway>();
        }

        public static ConsumablesRepository ProvideConsumablesRepository()
        {
            return DependencyProvider.Get<ConsumablesRepository>();
        }

        public static StreaksPowerUpsGateway ProvidePowerUpsGateway()
        {
            return DependencyProvider.Get<StreaksPowerUpsGateway>();
        }

        public static OutOfLivesPresenter ProvideOutOfLivesPresenter()
        {
            return DependencyProvider.Get<OutOfLivesPresenter>();
        }

        public static GameSettingsWidgetPresenterFactory ProvideGameSettingsWidgetPresenterFactory()
        {
            return DependencyProvider.Get<GameSettingsWidgetPresenterFactory>();
        }

        public static MinishopWidgetPresenterFactory ProvideMinishopPresenterFactory()
        {
            return DependencyProvider.Get<MinishopWidgetPresenterFactory>();
        }

        public static StreaksFeatureCheckerGateway ProvideFeatureCheckerGateway()
        {
            return DependencyProvider.Get<StreaksFeatureCheckerGateway>();
        }

        public static StreaksAnotherChanceGateway ProvideAnotherChanceGateway()
        {
            return DependencyProvider.Get<StreaksAnotherChanceGateway>();
        }

        public static InterstitialService ProvideInterstitialService()
        {
            return DependencyProvider.Get<InterstitialService>();
        }

        public static CyclicInterstitialStrategy ProvideCyclicInterstitialStrategy()
        {
            // The cyclic interstitial strategy and the interstitial service are both passed to the
            // question presenter.
            return DependencyProvider.Get<CyclicInterstitialStrategy>();
        }
        public static StreaksModeShopPopupGateway ProvideStreaksModeShopPopupGateway()
        {
            return DependencyProvider.Get<StreaksModeShopPopupGateway>();
        }
    }
}
