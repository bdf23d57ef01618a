/*
 * Declares an interface for finding and saving a user's roulettes collection by user id, returning
 * each result as a UniRx observable.
 */
using UniRx;
using Functional.Maybe;

namespace roulette.Assets.Package.Scripts.Garvotor.Sylania.Roulettes.Core.Domain.Repositories
{
    public interface RoulettesCollectionRepository
    {
        /// <summary>
        /// The Maybe result can carry either a collection or no value.
        /// </summary>
        IObservable<Maybe<RoulettesCollection>> FindFor(long userId);
        IObservable<RoulettesCollection> FindOrThrow(long userId);
        IObservable<RoulettesCollection> Save(long userId, RoulettesCollection newRouletteCollection);
    }
}
