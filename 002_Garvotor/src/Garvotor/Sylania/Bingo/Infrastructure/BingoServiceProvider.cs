/*
 * Supplies the bingo feature's own services. Each is obtained through
 * DependencyProvider.GetOrInstanciate keyed by a type, with a lambda that builds it from
 * BingoConfigurationProvider's registrations.
 */
using Garvotor.Sylania.Bingo.Core;
using Garvotor.Sylania.Bingo.Core.Domain;
using Garvotor.Sylania.Bingo.Core.Repositories;
using Garvotor.Sylania.Bingo.Presentation.Navigators;
using Garvotor.Sylania.Shared.Infrastructure.Provider;

namespace Garvotor.Sylania.Bingo.Infrastructure
{
    public static class BingoServiceProvider
    {

        /// <summary>
        /// Registers a navigator directly under BingoNavigator, the same key ProvideBingoNavigator
        /// asks for.
        /// </summary>
        public static void SetBingoNavigator(BingoNavigator bingoNavigator)
        {
            DependencyProvider.Set<BingoNavigator>(bingoNavigator);
        }

        public static BingoNavigator ProvideBingoNavigator()
        {
            return DependencyProvider.GetOrInstanciate<BingoNavigator>(() => new BingoNavigator(
                BingoConfigurationProvider.GetNavigator(),
                BingoConfigurationProvider.GetNavigatorGateway(),
                BingoConfigurationProvider.GetWillyLoader()
            ));
        }

        public static BingoApiGateway ProvideApiGateway()
        {
            // The key is the interface BingoApiGateway while the value built is
            // HttpBingoApiGateway. CollectReward and SendGuesses both get their gateway here.
            return DependencyProvider.GetOrInstanciate<BingoApiGateway>(() => new HttpBingoApiGateway(
                BingoConfigurationProvider.GetUrlResolver(),
                BingoConfigurationProvider.GetHttpGateway())
            );
        }

        public static BingoRulesInDiskRepository ProvideRulesRepository()
        {
            // Keyed and returned as the concrete BingoRulesInDiskRepository; RulesWereShown and
            // RulesMarkAsShown both take it from here.
            return DependencyProvider.GetOrInstanciate<BingoRulesInDiskRepository>(() => new BingoRulesInDiskRepository());
        }
        
        public static GuessesBufferRepository ProvideGuessesBufferRepository()
        {
            return DependencyProvider.GetOrInstanciate<GuessesBufferRepository>(() => new GuessesBufferRepository());
        }
        
        public static BingoLogger ProvideBingoMetrics()
        {
            return DependencyProvider.GetOrInstanciate<BingoLogger>(() =>
                new BingoMetricsLogger(BingoConfigurationProvider.GetEventLogger()));
        }
    }
}
