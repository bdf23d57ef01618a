/*
 * Supplies the four roulette actions through DependencyProvider.GetOrInstanciate. Each factory
 * builds its action around the repository from RoulettesCollectionRepositoryProvider, whose
 * factory creates UnityRouletteCollectionRepository, so actions built here read and write
 * PlayerPrefs. The factories are lambdas, so the repository is requested only when
 * DependencyProvider invokes one of them.
 */
using roulette.Assets.Package.Scripts.Garvotor.Sylania.Roulettes.Core.Domain.Actions;
using roulette.Assets.Package.Scripts.Garvotor.Sylania.Roulettes.Core.Domain.Repositories;
using Garvotor.Sylania.Shared.Infrastructure.Provider;

namespace roulette.Assets.Package.Scripts.Garvotor.Sylania.Roulettes.Providers
{
    public class RoulettesCollectionActionProvider
    {
        public static GetActiveRoulette ProvideGetActiveRoulette()
        {
            return DependencyProvider.GetOrInstanciate<GetActiveRoulette>(() =>
            {
                // Each factory asks the repository provider separately; whether the actions share
                // one repository instance depends on DependencyProvider.
                RoulettesCollectionRepository rouletteCollectionRepository = RoulettesCollectionRepositoryProvider.ProvideRoulettesCollectionRepository();
                return new GetActiveRoulette(rouletteCollectionRepository);
            });
        }

        public static GetNextRoulette ProvideGetNextRoulette()
        {
            return DependencyProvider.GetOrInstanciate<GetNextRoulette>(() =>
            {
                RoulettesCollectionRepository rouletteCollectionRepository = RoulettesCollectionRepositoryProvider.ProvideRoulettesCollectionRepository();
                return new GetNextRoulette(rouletteCollectionRepository);
            });
        }

        public static GetRoulettes ProvideGetRoulettes()
        {
            return DependencyProvider.GetOrInstanciate<GetRoulettes>(() =>
            {
                RoulettesCollectionRepository rouletteCollectionRepository = RoulettesCollectionRepositoryProvider.ProvideRoulettesCollectionRepository();
                return new GetRoulettes(rouletteCollectionRepository);
            });
        }

        public static MarkActiveRoulette ProvideMarkActiveRoulette()
        {
            // MarkActiveRoulette saves through the same PlayerPrefs key the read actions load
            // from, so its change is what GetActiveRoulette and GetNextRoulette see next.
            return DependencyProvider.GetOrInstanciate<MarkActiveRoulette>(() =>
            {
                RoulettesCollectionRepository rouletteCollectionRepository = RoulettesCollectionRepositoryProvider.ProvideRoulettesCollectionRepository();
                return new MarkActiveRoulette(rouletteCollectionRepository);
            });
        }
    }
}
