/*
 * Stores Elo ratings per user id in memory; Put overwrites any earlier rating for that id.
 */
using System.Collections.Generic;
using Garvotor.Sylania.Rating.Core.Domain;
using Garvotor.Sylania.Shared.Core;
using Functional.Maybe;
using UniRx;

namespace Garvotor.Sylania.Rating.Infraestructure {
  public class InMemoryEloRatingRepository : EloRatingRepository {
    private Dictionary<long, PlayerEloRating> ratingByUsers = new Dictionary<long, PlayerEloRating>();

    public IObservable<Maybe<PlayerEloRating>> Find(long userId) {
      // The lookup runs when Find is called, not on subscribe, so a later Put is not seen by this
      // observable.
      return Observable.Return(ratingByUsers.MaybeGet(userId));
    }

    public void Put(long userId, PlayerEloRating eloRating) {
      ratingByUsers[userId] = eloRating;
    }
  }
}
