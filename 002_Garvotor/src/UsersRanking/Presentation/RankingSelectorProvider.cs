/*
 * Assembles the ranking selector screen from its prefab and creates its presenter. It also builds
 * two ranking screens through RankingProvider: a global one with an empty Filter and a local one
 * filtered by countryCode. All of them are then passed to the selector's Initialize.
 */
using UnityEngine;

namespace UsersRanking.Presentation {
    public static class RankingSelectorProvider {
        public static RankingSelectorController ProvideView(string countryCode) {
            var view = ProvideUnityView();
            var presenter = ProvidePresenter(view);
            // new Filter() leaves Country null. Each ProvideView call instantiates its own copy of
            // the ranking prefab.
            var globalRankingView = RankingProvider.ProvideView(new Filter());
            var localRankingView = RankingProvider.ProvideView(new Filter(countryCode));
            view.Initialize(presenter, globalRankingView, localRankingView);

            return view;
        }
        
        private static RankingSelectorController ProvideUnityView() {
            var prefab = UserRankingProvider
                .ProvidePrefabProvider()
                .ProvideRankingSelectorScreenDefault();

            var gameObject = Object.Instantiate(Resources.Load<GameObject>(prefab));
            return gameObject.GetComponent<RankingSelectorController>();
        }

        private static RankingSelectorPresenter ProvidePresenter(RankingSelectorView view) {
            return new RankingSelectorPresenter(view);
        }
    }
}
