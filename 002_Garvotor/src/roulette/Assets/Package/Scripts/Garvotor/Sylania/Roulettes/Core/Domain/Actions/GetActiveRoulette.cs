/*
 * Resolves a user's active roulette, creating and saving a default collection the first time none
 * is stored. Execute asks the repository for the user's optional collection and flattens the
 * result. A present collection yields its active roulette directly. An absent one is replaced by a
 * single-roulette default that is saved before its active roulette is emitted.
 */
using System.Collections.Generic;
using roulette.Assets.Package.Scripts.Garvotor.Sylania.Roulettes.Core.Domain;
using roulette.Assets.Package.Scripts.Garvotor.Sylania.Roulettes.Core.Domain.Repositories;
using Functional.Maybe;
using UniRx;

namespace roulette.Assets.Package.Scripts.Garvotor.Sylania.Roulettes.Core.Domain.Actions
{
    public class GetActiveRoulette
    {
        private readonly RoulettesCollectionRepository rouletteCollectionRepository;

        /// <summary>
        /// Leaves the repository unset, so Execute needs an instance built with the constructor
        /// below.
        /// </summary>
        public GetActiveRoulette()
        {
        }

        public GetActiveRoulette(RoulettesCollectionRepository rouletteCollectionRepository)
        {
            this.rouletteCollectionRepository = rouletteCollectionRepository;
        }

        public virtual IObservable<Roulette> Execute(long userId)
        {
            return rouletteCollectionRepository.FindFor(userId)
                .SelectMany(rouletteCollection => GetOrCreateActiveRouletteFor(userId, rouletteCollection));
        }

        private IObservable<Roulette> GetOrCreateActiveRouletteFor(long userId, Maybe<RoulettesCollection> rouletteCollection)
        {
            return rouletteCollection.SelectOrElse(
                ReturnActiveRoulette,
                () => CreateDefaultActiveRoulette(userId));
        }

        private IObservable<Roulette> ReturnActiveRoulette(RoulettesCollection collection)
        {
            return Observable.Return(collection.GetActiveRoulette());
        }

        /// <summary>
        /// Unlike GetRoulettes, the empty case here writes to storage, so later FindOrThrow calls
        /// for this user find a collection.
        /// </summary>
        private IObservable<Roulette> CreateDefaultActiveRoulette(long userId)
        {
            var defaultRoulettesCollection = CreateDefaultRouletteCollection();
            return rouletteCollectionRepository.Save(userId, defaultRoulettesCollection)
                .Select(collection => collection.GetActiveRoulette());
        }

        /// <summary>
        /// The default roulette is created active, so the collection constructor's
        /// exactly-one-active check passes.
        /// </summary>
        private static RoulettesCollection CreateDefaultRouletteCollection()
        {
            var roulette = Roulette.CreateDefault();
            var roulettesCollection = new RoulettesCollection(new List<Roulette> {roulette});
            return roulettesCollection;
        }
    }
}
