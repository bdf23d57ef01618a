using System;
using UnityEngine;
using UsersRanking.Core.Domain;
using UsersRanking.Presentation;

namespace UsersRanking
{
    /// <summary>
    /// The players' ranking as a module: its prefabs and the service that gives the rankings are
    /// set when it is created; AddToParent shows the ranking screen (worldwide and by country).
    /// </summary>
    public class UserRankingModule
    {
        public UserRankingModule(PrefabProvider prefabProvider, Func<RankingService> rankingServiceProvider)
        {
            UserRankingProvider.SetPrefabProvider(prefabProvider);
            UserRankingProvider.SetRankingServiceProvider(rankingServiceProvider);
        }

        public RankingSelectorController AddToParent(Transform parent, string countryCode)
        {
            var view = RankingSelectorProvider.ProvideView(countryCode);
            view.transform.SetParent(parent, false);
            view.DoLoad();
            view.DoAppear();
            return view;
        }
    }
}
