/*
 * Supplies Classic Mode services that are not stored up front. Each method calls
 * DependencyProvider.GetOrInstanciate with a factory lambda that builds the service from other
 * providers. The dependencies inside a lambda are fetched only when the lambda runs, so anything
 * they need from ClassicModeConfigurationProvider must be stored by then. Several using aliases
 * rename types from other namespaces, so the names in this file may not match the real class
 * names.
 */
using Garvotor.Sylania.ClassicMode.Presentation;
using Garvotor.Sylania.ClassicMode.Presentation.Navigation;
using Garvotor.Sylania.ClassicMode.Shared;
using Garvotor.Sylania.Shared.Infrastructure;
using Garvotor.Sylania.Shared.Infrastructure.Provider;
using ClassicModeGateway = Garvotor.Sylania.PowerUps.Core.Domain.ClassicModeGateway;
using HttpClassicModeGateway = Garvotor.Sylania.ClassicMode.Core.Infrastructure.HttpClassicModeGateway;
using ClassicUnityPendingGameRepository = Garvotor.Sylania.ClassicMode.Core.Infrastructure.UnityPendingGameRepository;
using LoadImageService = Garvotor.Sylania.PowerUps.Core.Domain.Services.LoadImageService;
using ClassicModeService = Garvotor.Sylania.ClassicMode.Presentation.ClassicAnotherChanceService;
using PendingGameRepository = Garvotor.Sylania.PowerUps.Core.Domain.PendingGameRepository;
using ImageUrlSelectionService = Garvotor.Sylania.PowerUps.Core.Domain.Services.ImageUrlSelectionService;
using GameSummariesRepository = Garvotor.Sylania.PowerUps.Core.Domain.GameSummariesRepository;

namespace Garvotor.Sylania.ClassicMode.Infrastructure.Provider
{
    public static class ClassicModeServiceProvider
    {
        /// <summary>
        /// ClassicModeGateway is an alias for the PowerUps domain interface. The lookup uses that
        /// interface, and the factory builds the HTTP implementation from the URL resolver, HTTP
        /// gateway and player details.
        /// </summary>
        public static ClassicModeGateway ProvideGateway()
        {
            return DependencyProvider.GetOrInstanciate<ClassicModeGateway>(() =>
            {
                return new HttpClassicModeGateway(ClassicModeConfigurationProvider.ProvideUrlResolver(), ClassicModeConfigurationProvider.ProvideHttpGateway(), ClassicModeConfigurationProvider.ProvidePlayerDetails());
            });
        }

        public static ClassicModeNavigator ProvideClassicNavigator()
        {
            return DependencyProvider.GetOrInstanciate<ClassicModeNavigator>(() =>
            {
                return new ClassicModeNavigator(ClassicModeConfigurationProvider.ProvideNavigator(),
                    ClassicModeConfigurationProvider.ProvideFeatureChecker());
            });
        }
        
        /// <summary>
        /// Unlike ProvideGateway, the type argument here is the concrete Unity repository. The
        /// result is returned through the PendingGameRepository alias of the PowerUps domain type.
        /// </summary>
        public static PendingGameRepository ProvidePendingGameRepository()
        {
            return DependencyProvider.GetOrInstanciate<ClassicUnityPendingGameRepository>(() => { return new ClassicUnityPendingGameRepository();});
        }

        public static ClassicQuestionNavigator ProvideClassicQuestionNavigator()
        {
            return DependencyProvider.GetOrInstanciate<ClassicQuestionNavigator>(() =>
            {
                return new ClassicQuestionNavigator(
                    ClassicModeConfigurationProvider.ProvideNavigator(),
                    ClassicModeConfigurationProvider.ProvideClassicInterstitialService());
            });
        }

        /// <summary>
        /// The URL selection service is resolved only inside the lambda, so
        /// ProvideUrlSelectionService runs only when this factory is invoked.
        /// </summary>
        public static LoadImageService ProvideLoadImageService()
        {
            return DependencyProvider.GetOrInstanciate<LoadImageService>(() => 
                new LoadImageService(ClassicModeConfigurationProvider.ProvideHttpGateway(), ProvideUrlSelectionService(), ClassicModeConfigurationProvider.ProvideMetrics())); 
        }

        private static ImageUrlSelectionService ProvideUrlSelectionService()
        {
            // The screen width is passed as a function, so UnityEngine.Screen.width is read each
            // time the service calls it rather than fixed when the service is built.
            return DependencyProvider.GetOrInstanciate<ImageUrlSelectionService>( () => new ImageUrlSelectionService(() => UnityEngine.Screen.width) );
        }

        public static GameSummariesRepository ProvideGameSummariesRepository()
        {
            return DependencyProvider.GetOrInstanciate<GameSummariesRepository>(() => new GameSummariesRepository());
        }

        /// <summary>
        /// ClassicModeService is an alias for ClassicAnotherChanceService. Its factory mixes a
        /// stored gateway, the feature checker, the find-question action from
        /// ClassicModeActionProvider and the loader view.
        /// </summary>
        public static ClassicModeService ProvideAnotherChanceHelper()
        {
            return DependencyProvider.GetOrInstanciate<ClassicModeService>(() =>
            {
                return new ClassicModeService(
                    ClassicModeConfigurationProvider.ProvideAnotherChanceGateway(),
                    ClassicModeConfigurationProvider.ProvideFeatureChecker(),
                    ClassicModeActionProvider.ProvideFindQuestion(),
                    ClassicModeConfigurationProvider.ProvideLoaderView());
            });
        }
    }
}
