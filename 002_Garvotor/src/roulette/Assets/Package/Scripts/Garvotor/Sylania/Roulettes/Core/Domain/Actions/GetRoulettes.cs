/*
 * Lists a user's roulettes, emitting an empty list when the user has no stored collection. Nothing
 * is created or saved in that case, so a user seen only through this action still has no
 * collection afterwards.
 */
using System.Collections.Generic;
using roulette.Assets.Package.Scripts.Garvotor.Sylania.Roulettes.Core.Domain.Repositories;
using Functional.Maybe;
using UniRx;

namespace roulette.Assets.Package.Scripts.Garvotor.Sylania.Roulettes.Core.Domain.Actions
{
    public class GetRoulettes
    {
        private readonly RoulettesCollectionRepository rouletteCollectionRepository;

        public GetRoulettes()
        {
        }

        public GetRoulettes(RoulettesCollectionRepository rouletteCollectionRepository)
        {
            this.rouletteCollectionRepository = rouletteCollectionRepository;
        }

        public virtual IObservable<List<Roulette>> Execute(long userId)
        {
            return rouletteCollectionRepository.FindFor(userId)
                .SelectMany(rouletteCollection => GetOrEmptyRoulettesFor(userId, rouletteCollection));
        }

        /// <summary>
        /// userId is not used here; only whether the Maybe holds a value decides which branch runs.
        /// </summary>
        private IObservable<List<Roulette>> GetOrEmptyRoulettesFor(long userId, Maybe<RoulettesCollection> rouletteCollection)
        {
            return rouletteCollection.SelectOrElse(
                ReturnRoulettes,
                CreateEmptyList);
        }

        private IObservable<List<Roulette>> ReturnRoulettes(RoulettesCollection collection)
        {
            // The emitted list is the collection's own field, so adding to or removing from it
            // changes the collection object it came from.
            return Observable.Return(collection.GetRoulettes());
        }

        private IObservable<List<Roulette>> CreateEmptyList()
        {
            return  Observable.Return(new List<Roulette>());
        }
    }
}
