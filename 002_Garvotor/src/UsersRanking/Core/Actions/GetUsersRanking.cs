/*
 * Fetches the ranking for a country by passing the country code straight to the injected
 * RankingService and returning its observable unchanged.
 */
using System;
using System.Collections.Generic;
using UniRx;
using UsersRanking.Core.Domain;

namespace UsersRanking.Core.Actions {
    public class GetUsersRanking {
        private readonly RankingService rankingService;

        public GetUsersRanking(RankingService rankingService) {
            this.rankingService = rankingService;
        }

        public IObservable<IList<RankingItem>> Execute(string countryCode) {
            return rankingService.GetRanking(countryCode);
        }
    }
}
