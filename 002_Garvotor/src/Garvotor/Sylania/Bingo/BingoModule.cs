using Garvotor.Sylania.Bingo.Infrastructure;
using Garvotor.Sylania.Bingo.Shared;
using Garvotor.Sylania.Loader.UnityDelivery;
using Garvotor.Sylania.Shared.Core;
using Garvotor.Sylania.Shared.Presentation.Navigation;
using Garvotor.Sylania.Shared.UnityDelivery;
using Garvotor.Sylania.Shared.UnityDelivery.Modals;
using Garvotor.Translation;

namespace Garvotor.Sylania.Bingo {
    public static class BingoModule {
            
        /// <summary>
        /// Registers every shared service with the configuration provider so the bingo module can
        /// resolve them later. This must run before any bingo screen asks the provider for a
        /// dependency. The feature checker, the another-chance gateway and the spinner are taken in the
        /// form Context passes them; the question presenter Context builds gets the last two itself.
        /// </summary>
        public static void Init(Navigator navigator, BingoNavigatorGateway navigatorGateway, ModalWidget modalWidget, BingoConfigurationFetcher configurationFetcher, BingoFeatureCheckerGateway featureChecker, BingoConsumablesRepository consumablesRepository, AdsService adsService, HttpGateway httpGateway, UrlResolver urlResolver, Translator translator, WillyLoaderView willyLoader, EventLogger eventLogger, TranslatorAdapter translatorAdapter, SoundPlayer soundPlayer, BingoQuestionServiceGateway questionService, BingoGameLanguageGateway gameLanguage, BingoAnotherChanceGateway anotherChance, BackgroundSpinnerLoaderView spinnerLoader, UniRx.IObserver<System.Exception> errorPublisher) {
            BingoConfigurationProvider.Set(navigator);
            BingoConfigurationProvider.Set(navigatorGateway);
            BingoConfigurationProvider.Set(modalWidget);
            BingoConfigurationProvider.Set(configurationFetcher);
            BingoConfigurationProvider.Set(consumablesRepository);
            BingoConfigurationProvider.Set(adsService);
            BingoConfigurationProvider.Set(httpGateway);
            BingoConfigurationProvider.Set(urlResolver);
            BingoConfigurationProvider.Set(translator);
            BingoConfigurationProvider.Set(willyLoader);
            BingoConfigurationProvider.Set(eventLogger);
            BingoConfigurationProvider.Set(translatorAdapter);
            BingoConfigurationProvider.Set(soundPlayer);
            BingoConfigurationProvider.Set(questionService);
            BingoConfigurationProvider.Set(gameLanguage);
            BingoConfigurationProvider.Set(anotherChance);
            BingoConfigurationProvider.Set(errorPublisher);
        }
    }
}
