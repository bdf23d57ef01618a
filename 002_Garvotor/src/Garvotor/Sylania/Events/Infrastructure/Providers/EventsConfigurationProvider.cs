/*
 * A static lookup facade over the shared DependencyProvider for the events feature. Set stores an
 * object in that store, and each getter asks the store for one dependency by type. The getters
 * only read and never build anything, so every type they request has to be registered, through Set
 * or otherwise, before the first call. EventsPresenterProvider and EventsServiceProvider pull
 * their collaborators through these getters.
 */
using System;
using Garvotor.Sylania.Events.Shared;
using Garvotor.Sylania.Loader.UnityDelivery;
using Garvotor.Sylania.Shared.Core;
using Garvotor.Sylania.Shared.Infrastructure;
using Garvotor.Sylania.Shared.Infrastructure.Provider;
using Garvotor.Sylania.Shared.Presentation.Navigation;
using Garvotor.Translation;
using UniRx;

namespace Garvotor.Sylania.Events.Infrastructure.Providers
{
    public static class EventsConfigurationProvider
    {
        /// <summary>
        /// T is inferred from the argument's static type at the call site and handed on unchanged
        /// to DependencyProvider.Set.
        /// </summary>
        public static void Set<T>(T singletonObj)
        {
            DependencyProvider.Set(singletonObj);
        }

        public static AddChallengeRewardsGateway GetAddChallengeRewardsGateway()
        {
            return DependencyProvider.Get<AddChallengeRewardsGateway>();
        }

        public static AddEventRewardsGateway GetAddEventRewardsGateway()
        {
            return DependencyProvider.Get<AddEventRewardsGateway>();
        }

        public static HttpGateway GetHttpGateway()
        {
            return DependencyProvider.Get<HttpGateway>();
        }

        public static UrlResolver GetUrlResolver()
        {
            return DependencyProvider.Get<UrlResolver>();
        }

        public static Translator GetTranslator()
        {
            return DependencyProvider.Get<Translator>();
        }

        public static EventLogger GetEventLogger()
        {
            return DependencyProvider.Get<EventLogger>();
        }

        public static Navigator GetNavigator()
        {
            return DependencyProvider.Get<Navigator>();
        }

        /// <summary>
        /// Returns the events-specific EventsNavigatorGateway, which is a separate lookup from the
        /// Navigator returned by GetNavigator.
        /// </summary>
        public static EventsNavigatorGateway GetApplicationNavigator()
        {
            return DependencyProvider.Get<EventsNavigatorGateway>();
        }

        public static BackgroundSpinnerLoaderView GetLoader()
        {
            return DependencyProvider.Get<BackgroundSpinnerLoaderView>();
        }

        /// <summary>
        /// Despite the Provide prefix, this and the other Provide methods do the same plain lookup
        /// as the Get methods.
        /// </summary>
        public static LocalPersistence ProvideLocalPersistence()
        {
            return DependencyProvider.Get<LocalPersistence>();
        }

        public static EventUserPropertyLogger ProvideEventUserPropertyLogger()
        {
            return DependencyProvider.Get<EventUserPropertyLogger>();
        }

        public static EventsPlayerDetailsGateway ProvideEventPlayerDetailsGateway()
        {
            return DependencyProvider.Get<EventsPlayerDetailsGateway>();
        }

        public static EventsFeatureCheckerGateway GetFeatureChecker()
        {
            return DependencyProvider.Get<EventsFeatureCheckerGateway>();
        }

        public static HasEnoughCurrencyGateway ProvideHasEnoughCurrency()
        {
            return DependencyProvider.Get<HasEnoughCurrencyGateway>();
        }

        public static SubstractCurrencyGateway ProvideSubstractCurrency()
        {
            return DependencyProvider.Get<SubstractCurrencyGateway>();
        }

        /// <summary>
        /// The lookup is keyed by the closed UniRx interface type IObserver&lt;Exception&gt;, not
        /// by a concrete publisher class, so the error sink has to be registered under that type.
        /// </summary>
        public static UniRx.IObserver<Exception> ProvideErrorPublisher()
        {
            return DependencyProvider.Get<UniRx.IObserver<Exception>>();
        }

        public static AddCurrencyGateway ProvideAddCurrency()
        {
            return DependencyProvider.Get<AddCurrencyGateway>();
        }

        public static GetCurrencyGateway ProvideGetCurrency()
        {
            return DependencyProvider.Get<GetCurrencyGateway>();
        }
    }
}
