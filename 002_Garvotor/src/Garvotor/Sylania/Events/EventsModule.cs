/*
 * Hands each of the eighteen services it is given to EventsConfigurationProvider, with one Set
 * call apiece. Nothing is built or checked here, so a null argument reaches Set as it is.
 * EventsActionProvider later reads these services through the configuration provider when it
 * builds each action, so Init has to run first.
 */
using System;
using Garvotor.Sylania.Events.Infrastructure.Providers;
using Garvotor.Sylania.Events.Shared;
using Garvotor.Sylania.Loader.UnityDelivery;
using Garvotor.Sylania.Shared.Core;
using Garvotor.Sylania.Shared.Infrastructure;
using Garvotor.Sylania.Shared.Presentation.Navigation;
using Garvotor.Translation;

namespace Garvotor.Sylania.Events
{
    /// <summary>
    /// Registers the services the events feature resolves through EventsConfigurationProvider; runs
    /// before any events widget or lobby asks for them.
    /// </summary>
    public static class EventsModule
    {
        public static void Init(Navigator navigator, EventsNavigatorGateway navigatorGateway,
            AddChallengeRewardsGateway addChallengeRewards, AddEventRewardsGateway addEventRewards,
            HasEnoughCurrencyGateway hasEnoughCurrency, SubstractCurrencyGateway substractCurrency,
            UrlResolver urlResolver, HttpGateway httpGateway, EventLogger eventLogger, Translator translator,
            BackgroundSpinnerLoaderView loader, LocalPersistence localPersistence,
            EventUserPropertyLogger userPropertyLogger, EventsPlayerDetailsGateway playerDetails,
            EventsFeatureCheckerGateway featureChecker, UniRx.IObserver<Exception> errorPublisher,
            AddCurrencyGateway addCurrency, GetCurrencyGateway getCurrency)
        {
            EventsConfigurationProvider.Set(navigator);
            EventsConfigurationProvider.Set(navigatorGateway);
            EventsConfigurationProvider.Set(addChallengeRewards);
            EventsConfigurationProvider.Set(addEventRewards);
            EventsConfigurationProvider.Set(hasEnoughCurrency);
            EventsConfigurationProvider.Set(substractCurrency);
            EventsConfigurationProvider.Set(urlResolver);
            EventsConfigurationProvider.Set(httpGateway);
            EventsConfigurationProvider.Set(eventLogger);
            EventsConfigurationProvider.Set(translator);
            EventsConfigurationProvider.Set(loader);
            // EventsActionProvider casts this persistence to UnityLocalPersistence when it builds
            // ClaimTicketsGiftReward, so that action can be built only when the object given here
            // is one.
            EventsConfigurationProvider.Set(localPersistence);
            EventsConfigurationProvider.Set(userPropertyLogger);
            EventsConfigurationProvider.Set(playerDetails);
            // StartChallenge and ClaimTicketsGiftReward both get their feature checker through
            // GetFeatureChecker.
            EventsConfigurationProvider.Set(featureChecker);
            // Registered as UniRx's IObserver<Exception>; StartChallenge and
            // ClaimTicketsGiftReward receive it through ProvideErrorPublisher.
            EventsConfigurationProvider.Set(errorPublisher);
            EventsConfigurationProvider.Set(addCurrency);
            EventsConfigurationProvider.Set(getCurrency);
        }
    }
}
