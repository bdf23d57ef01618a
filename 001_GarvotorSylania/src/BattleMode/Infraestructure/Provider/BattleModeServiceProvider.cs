/*
 * Supplies battle mode services and repositories through DependencyProvider, keyed by the
 * requested type. Most methods pass GetOrInstanciate a factory lambda that reads
 * BattleModeConfigurationProvider, or another method here, only when the lambda is invoked, so it
 * uses the configuration present at that time. The battle navigator has no factory: it is stored
 * with SetBattleModeNavigator and read back with Get, so it has to be registered before it is
 * asked for.
 */
using Garvotor.Sylania.BattleMode.Core;
using Garvotor.Sylania.BattleMode.Core.Domain;
using Garvotor.Sylania.BattleMode.Core.Domain.Ads;
using Garvotor.Sylania.BattleMode.Core.Domain.Services;
using Garvotor.Sylania.BattleMode.Infraestructure.AntiCheat;
using Garvotor.Sylania.BattleMode.Presentation.Navigators;
using Garvotor.Sylania.Shared.Infrastructure.Provider;

namespace Garvotor.Sylania.BattleMode.Infraestructure.Provider
{
    public static class BattleModeServiceProvider
    {
        public static BattleGateway ProvideBattleGateway()
        {
            // The HTTP gateway factory needs the URL resolver and HTTP gateway from the
            // configuration, so both must already be set when this lambda runs.
            return DependencyProvider.GetOrInstanciate<BattleGateway>(() => new HttpBattleGateway(
                BattleModeConfigurationProvider.ProvideUrlResolver(),
                BattleModeConfigurationProvider.ProvideHttpGateway()));
        }

        public static BattleRepository ProvideBattleRepository()
        {
            return DependencyProvider.GetOrInstanciate<BattleRepository>(() => new InMemoryBattleRepository());
        }

        public static void SetBattleModeNavigator(BattleNavigator battleNavigator)
        {
            DependencyProvider.Set<BattleNavigator>(battleNavigator);
        }

        public static BattleNavigator ProvideBattleNavigator()
        {
            return DependencyProvider.Get<BattleNavigator>();
        }

        public static BattleRulesService ProvideBattleRulesService()
        {
            // The rules service gets its repository through ProvideBattleRulesRepository, so both
            // are obtained through DependencyProvider under their own types.
            return DependencyProvider.GetOrInstanciate<BattleRulesService>(() => new BattleRulesService(ProvideBattleRulesRepository()));
        }

        public static BattleRulesRepository ProvideBattleRulesRepository()
        {
            return DependencyProvider.GetOrInstanciate<BattleRulesRepository>(() => new UnityBattleRulesRepository());
        }

        public static BattleMetricsService ProvideBattleMetricsService()
        {
            return DependencyProvider.GetOrInstanciate<BattleMetricsService>(() => new BattleMetricsService(
                BattleModeConfigurationProvider.ProvideMetrics(),
                BattleModeConfigurationProvider.ProvidePlayerDetails()
                ));
        }

        public static PendingGuessesRepository ProvidePendingGuessesRepository()
        {
            return DependencyProvider.GetOrInstanciate<PendingGuessesRepository>(() => new UnityPendingGuessRepository());
        }


        public static BattleAdsService ProvideBattleAdsService()
        {
            // The same interstitial gateway from the configuration fills both of the first two
            // constructor parameters; the repository comes from the private method below.
            return DependencyProvider.GetOrInstanciate<BattleAdsService>(() => new BattleAdsService(
                BattleModeConfigurationProvider.ProvideBattleInterstitialGateway(),
                BattleModeConfigurationProvider.ProvideBattleInterstitialGateway(),
                BattleModeConfigurationProvider.ProvideAppConfigGateway(),
                BattleModeConfigurationProvider.ProvideMetrics(),
                ProvideBattleAdsRepository(),
                BattleModeConfigurationProvider.ProvideClock()
                ));
        }

        /// <summary>
        /// Private, so the in-memory ads repository is reached only through the ads service
        /// factory.
        /// </summary>
        private static BattleAdsRepository ProvideBattleAdsRepository()
        {
            return DependencyProvider.GetOrInstanciate<BattleAdsRepository>(() => new InMemoryBattleAdsRepository());
        }
    }
}
