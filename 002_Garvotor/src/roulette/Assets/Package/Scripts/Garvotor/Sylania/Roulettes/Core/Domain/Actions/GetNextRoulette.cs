/*
 * Looks up the roulette that follows the user's active one without changing which roulette is
 * active. If no collection is stored for the user, the returned observable errors with the
 * repository's not-found exception instead of creating a default.
 */
using roulette.Assets.Package.Scripts.Garvotor.Sylania.Roulettes.Core.Domain;
using roulette.Assets.Package.Scripts.Garvotor.Sylania.Roulettes.Core.Domain.Repositories;
using UniRx;

namespace roulette.Assets.Package.Scripts.Garvotor.Sylania.Roulettes.Core.Domain.Actions
{
    public class GetNextRoulette
    {
        private readonly RoulettesCollectionRepository rouletteCollectionRepository;

        public GetNextRoulette()
        {
        }

        public GetNextRoulette(RoulettesCollectionRepository rouletteCollectionRepository)
        {
            this.rouletteCollectionRepository = rouletteCollectionRepository;
        }

        public virtual IObservable<Roulette> Execute(long userId)
        {
            return rouletteCollectionRepository.FindOrThrow(userId)
                .Select(collection => collection.GetNextRoulette());
        }
    }
}
