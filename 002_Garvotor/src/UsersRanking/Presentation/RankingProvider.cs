/*
 * Assembles one ranking screen. It instantiates the prefab named by the registered PrefabProvider,
 * builds a presenter from a view model for the given filter and the shared GetUsersRanking, then
 * hands that presenter to the view. UserRankingProvider.SetPrefabProvider must be called first,
 * because ProvidePrefabProvider otherwise returns null.
 */
using UnityEngine;

namespace UsersRanking.Presentation {
    public static class RankingProvider {
        public static RankingController ProvideView(Filter filter) {
            var view = ProvideUnityView();
            var presenter = ProvidePresenter(view, new RankingViewModel(filter));
            view.Initialize(presenter);

            return view;
        }

        private static RankingController ProvideUnityView() {
            var prefab = UserRankingProvider
                .ProvidePrefabProvider()
                .ProvideRankingScreenDefault();

            var gameObject = Object.Instantiate(Resources.Load<GameObject>(prefab));
            return gameObject.GetComponent<RankingController>();
        }

        private static RankingPresenter ProvidePresenter(RankingView view, RankingViewModel model) {
            return new RankingPresenter(view, model, UserRankingProvider.ProvideGetUserRanking());
        }
    }
}
