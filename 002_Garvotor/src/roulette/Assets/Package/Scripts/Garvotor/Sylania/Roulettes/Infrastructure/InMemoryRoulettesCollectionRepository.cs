/*
 * Stores collections in a dictionary keyed by user id, without persistent storage. FindFor wraps
 * the stored instance in a Maybe, FindOrThrow turns an absent value into an error observable, and
 * Save replaces the entry. Collections are held by reference, so mutating a found collection
 * changes the stored one even before Save is called.
 */
using System.Collections.Generic;
using roulette.Assets.Package.Scripts.Garvotor.Sylania.Roulettes.Core.Domain;
using roulette.Assets.Package.Scripts.Garvotor.Sylania.Roulettes.Core.Domain.Repositories;
using Functional.Maybe;
using UniRx;

namespace roulette.Assets.Package.Scripts.Garvotor.Sylania.Roulettes.Infrastructure
{
    public class InMemoryRoulettesCollectionRepository : RoulettesCollectionRepository
    {
        private readonly Dictionary<long, RoulettesCollection> collectionsByUsers = new Dictionary<long, RoulettesCollection>();

        public IObservable<Maybe<RoulettesCollection>> FindFor(long userId)
        {
            if (collectionsByUsers.ContainsKey(userId))
            {
                return Observable.Return(collectionsByUsers[userId].ToMaybe());
            }

            return Observable.Return(Maybe<RoulettesCollection>.Nothing);
        }

        public IObservable<RoulettesCollection> FindOrThrow(long userId)
        {
            return FindFor(userId).SelectMany(rouletteCollection =>
                rouletteCollection.SelectOrElse(ReturnRouletteCollection, ThrowException));
        }


        private static IObservable<RoulettesCollection> ThrowException()
        {
            // The exception reaches subscribers as an OnError notification rather than being
            // thrown from FindOrThrow itself.
            return Observable.Throw<RoulettesCollection>(new RouletteCollectionNotFoundException());
        }

        private static IObservable<RoulettesCollection> ReturnRouletteCollection(RoulettesCollection collection)
        {
            return Observable.Return(collection);
        }

        public IObservable<RoulettesCollection> Save(long userId, RoulettesCollection newRouletteCollection)
        {
            // The write happens when Save is called, not when the returned observable is
            // subscribed; an existing entry for the user is overwritten.
            collectionsByUsers[userId] = newRouletteCollection;
            return Observable.Return(newRouletteCollection);
        }
    }

    public class RouletteCollectionNotFoundException : System.Exception
    {
    }
}
