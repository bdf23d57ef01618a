/*
 * Holds the ranking service factory and the prefab provider that the presentation layer reads
 * from, and caches GetUsersRanking and RankingService in Provider.
 */
using System;
using UsersRanking.Commons;
using UsersRanking.Core.Actions;
using UsersRanking.Core.Domain;
using UsersRanking.Presentation;

namespace UsersRanking {
    public static class UserRankingProvider {
        /// <summary>
        /// Read only the first time a RankingService is needed; after that, Provider returns the
        /// cached service. Setting a new factory later doesn't change that service, and a null
        /// factory at that first call throws.
        /// </summary>
        private static Func<RankingService> rankingServiceProvider;
        
        public static void SetRankingServiceProvider(Func<RankingService> rankingServiceProvider) {
            UserRankingProvider.rankingServiceProvider = rankingServiceProvider;
        }

        public static GetUsersRanking ProvideGetUserRanking() {
            return Provider.GetOrInstanciate<GetUsersRanking>(() => new GetUsersRanking(ProvideRankingService()));
        }

        private static RankingService ProvideRankingService() {
            return Provider.GetOrInstanciate<RankingService>(() => rankingServiceProvider.Invoke());
        }

        public static void SetPrefabProvider(PrefabProvider prefabProvider) {
            Provider.Set<PrefabProvider>(prefabProvider);
        }

        public static PrefabProvider ProvidePrefabProvider() {
            return Provider.Get<PrefabProvider>();
        }
    }
}
