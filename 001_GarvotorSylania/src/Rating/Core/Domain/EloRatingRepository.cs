/*
 * Stores and finds Elo ratings by user id; Find emits a Maybe.
 */
using System;
using Functional.Maybe;
using UniRx;

namespace Garvotor.Sylania.Rating.Core.Domain
{
    public interface EloRatingRepository
    {
        IObservable<Maybe<PlayerEloRating>> Find(long userId);
        void Put(long userId, PlayerEloRating eloRating);
    }
}
