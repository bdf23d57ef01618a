/*
 * Declares an asynchronous lookup that returns the list of ranking items for a location string.
 */
using System.Collections.Generic;
using UniRx;

namespace UsersRanking.Core.Domain
{
    public interface RankingService
    {
        IObservable<IList<RankingItem>> GetRanking(string location);
    }
}
