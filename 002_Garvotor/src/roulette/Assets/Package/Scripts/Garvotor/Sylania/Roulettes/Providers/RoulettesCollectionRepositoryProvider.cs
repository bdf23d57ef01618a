/*
 * Chooses the storage behind the roulette actions: the factory builds the PlayerPrefs-backed
 * UnityRouletteCollectionRepository. Switching to InMemoryRoulettesCollectionRepository means
 * changing only this factory.
 */
using roulette.Assets.Package.Scripts.Garvotor.Sylania.Roulettes.Core.Domain.Repositories;
using roulette.Assets.Package.Scripts.Garvotor.Sylania.Roulettes.Infrastructure;
using Garvotor.Sylania.Shared.Infrastructure.Provider;

namespace roulette.Assets.Package.Scripts.Garvotor.Sylania.Roulettes.Providers
{
    public class RoulettesCollectionRepositoryProvider
    {
        public static RoulettesCollectionRepository ProvideRoulettesCollectionRepository()
        {
            return DependencyProvider.GetOrInstanciate<RoulettesCollectionRepository>(() =>
            {
                return new UnityRouletteCollectionRepository();
            });
        }
    }
}
