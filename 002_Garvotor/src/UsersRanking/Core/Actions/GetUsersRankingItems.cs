/*
 * Emits ranking lists once the ranking service reports a connection.
 */
using UsersRanking.Infrastructure.Services;
using UsersRanking.Presentation;
using System.Collections.Generic;

using UniRx;
using System;

namespace UsersRanking.Core.Actions
{
    public class GetUsersRankingItems
    {
        private readonly RankingService rankingService;

        public GetUsersRankingItems(RankingService rankingService)
        {
            this.rankingService = rankingService;
        }

        public IObservable<IList<RankingItem>> Execute()
        {
            // False statuses are dropped. Each true status subscribes again to the observable that
            // GetRanking returned when Execute ran, and its lists are merged into the result.
            return rankingService.GetConnectionService()
                .GetConnectionObservable()
                .Where(status => status)
                .SelectMany(rankingService.GetRanking());
        }
    }
}
