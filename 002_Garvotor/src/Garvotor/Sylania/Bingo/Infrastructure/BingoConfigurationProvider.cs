/*
 * Typed getters over DependencyProvider for the services the bingo feature takes from the rest of
 * the app, plus Set to register them. Each getter looks up by its own type argument, so an object
 * is found only if it was registered under exactly that type.
 */
using Garvotor.Sylania.Bingo.Shared;
using Garvotor.Sylania.Shared.Infrastructure.Provider;
using Garvotor.Sylania.Shared.UnityDelivery;
using Garvotor.Sylania.Shared.UnityDelivery.Modals;
using Garvotor.Sylania.Loader.UnityDelivery;
using Garvotor.Sylania.Shared.Core;
using Garvotor.Sylania.Shared.Presentation.Navigation;
using Garvotor.Translation;

namespace Garvotor.Sylania.Bingo.Infrastructure
{
    public static class BingoConfigurationProvider
    {
        /// <summary>
        /// T is the lookup key, and Set(x) infers it from x's static type. An object registered
        /// through a variable of a base type is therefore stored under that base type, not under
        /// its own class.
        /// </summary>
        public static void Set<T>(T singletonObj)
        {
            DependencyProvider.Set<T>(singletonObj);
        }

        public static Navigator GetNavigator()
        {
            return DependencyProvider.Get<Navigator>();
        }

        public static BingoNavigatorGateway GetNavigatorGateway()
        {
            return DependencyProvider.Get<BingoNavigatorGateway>();
        }

        public static ModalWidget GetModalWidget()
        {
            return DependencyProvider.Get<ModalWidget>();
        }

        public static BingoConfigurationFetcher GetConfigurationFetcher()
        {
            return DependencyProvider.Get<BingoConfigurationFetcher>();
        }

        public static AdsService GetAdsService()
        {
            return DependencyProvider.Get<AdsService>();
        }

        /// <summary>
        /// HttpGateway and UrlResolver are read by BingoServiceProvider when it builds the HTTP API
        /// gateway.
        /// </summary>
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

        public static BingoConsumablesRepository GetConsumablesRepository()
        {
            return DependencyProvider.Get<BingoConsumablesRepository>();
        }

        /// <summary>
        /// Looks up WillyLoaderView, not LoaderView, so the loader must be registered under
        /// WillyLoaderView even though callers receive it as a LoaderView.
        /// </summary>
        public static LoaderView GetWillyLoader()
        {
            return DependencyProvider.Get<WillyLoaderView>();
        }
        
        public static EventLogger GetEventLogger()
        {
            return DependencyProvider.Get<EventLogger>();
        }

        public static TranslatorAdapter GetTranslatorAdapter()
        {
            return DependencyProvider.Get<TranslatorAdapter>();
        }

        public static SoundPlayer GetSoundPlayer()
        {
            return DependencyProvider.Get<SoundPlayer>();
        }

        public static BingoQuestionServiceGateway GetQuestionService()
        {
            return DependencyProvider.Get<BingoQuestionServiceGateway>();
        }

        public static BingoGameLanguageGateway GetGameLanguage()
        {
            return DependencyProvider.Get<BingoGameLanguageGateway>();
        }

        public static BingoAnotherChanceGateway GetAnotherChance()
        {
            return DependencyProvider.Get<BingoAnotherChanceGateway>();
        }

        /// <summary>
        /// Keyed by UniRx.IObserver&lt;System.Exception&gt;; this is the observer passed to
        /// FindQuestion.
        /// </summary>
        public static UniRx.IObserver<System.Exception> GetErrorPublisher()
        {
            return DependencyProvider.Get<UniRx.IObserver<System.Exception>>();
        }
    }
}
