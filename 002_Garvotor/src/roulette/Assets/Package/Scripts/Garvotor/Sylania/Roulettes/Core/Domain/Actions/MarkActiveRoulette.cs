/*
 * Switches the user's active roulette, saves the change and emits the newly active roulette. The
 * collection is mutated in Do before Save runs, so the save writes the already switched state. An
 * unknown user makes the observable error with the repository's not-found exception.
 */
using roulette.Assets.Package.Scripts.Garvotor.Sylania.Roulettes.Core.Domain.Repositories;
using UniRx;

namespace roulette.Assets.Package.Scripts.Garvotor.Sylania.Roulettes.Core.Domain.Actions
{
    public class MarkActiveRoulette
    {
        private readonly RoulettesCollectionRepository rouletteCollectionRepository;

        public MarkActiveRoulette()
        {
        }

        public MarkActiveRoulette(RoulettesCollectionRepository rouletteCollectionRepository)
        {
            this.rouletteCollectionRepository = rouletteCollectionRepository;
        }

        public virtual IObservable<Roulette> Execute(long userId, string rouletteId)
        {
            return rouletteCollectionRepository.FindOrThrow(userId)
                .Do(rouletteCollection => { rouletteCollection.MarkAsActive(rouletteId); })
                .SelectMany(rouletteCollection => { return rouletteCollectionRepository.Save(userId, rouletteCollection); })
                .Select(rouletteCollection => rouletteCollection.GetActiveRoulette());
        }
    }
}
