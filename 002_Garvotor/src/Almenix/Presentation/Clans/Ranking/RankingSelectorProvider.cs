/*
 * Builds the ranking selector screen. It instantiates the controller, creates its presenter, and
 * builds a global ranking from an empty filter and a local one filtered by the given country code,
 * then initializes the controller with all three.
 */
using Almenix.Infrastructure.Factories;
using UnityEngine;
using Object = UnityEngine.Object;


namespace Almenix.Presentation.Clans.Ranking
{

    public static class RankingSelectorProvider
    {
        public static RankingSelectorController ProvideView(string countryCode)
        {
            var controller = ProvideUnityView();
            var presenter = ProvidePresenter(controller);

            var globalRanking = RankingProvider.ProvideView(new Filter());
            // Only the local ranking carries the country code; the global filter leaves Country
            // null.
            var localRanking = RankingProvider.ProvideView(new Filter(countryCode));
            controller.Initialize(presenter, globalRanking, localRanking);
            return controller;
        }

        private static RankingSelectorController ProvideUnityView()
        {
            var prefabPath = ClanProvider.ProvideClanPrefabProvider().ProvideRankingSelectorScreenDefault();
            var unityViewPrefab = Resources.Load<GameObject>(prefabPath);
            // The prefab must carry a RankingSelectorController, or Initialize in ProvideView
            // fails.
            return Object.Instantiate(unityViewPrefab).GetComponent<RankingSelectorController>();
        }

        private static RankingSelectorPresenter ProvidePresenter(RankingSelectorView view)
        {
            return new RankingSelectorPresenter(view);
        }
    }
}
