/*
 * Builds one ranking widget for a filter. It instantiates the widget prefab and creates a
 * presenter with a fresh view model for that filter, the ranking action, and a clan mapper built
 * from the country and emblem services. It then initializes the controller with that presenter.
 */
using Almenix.Presentation.Services;
using Almenix.Infrastructure.Factories;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Almenix.Presentation.Clans.Ranking
{

    public class RankingProvider
    {
        /// <summary>
        /// The same method serves both the global and local lists; only the filter differs.
        /// </summary>
        public static RankingController ProvideView(Filter filter)
        {
            RankingController controller = ProvideUnityView();
            RankingPresenter presenter = ProvidePresenter(filter, controller);
            controller.Initialize(presenter);
            return controller;
        }

        private static RankingController ProvideUnityView()
        {
            var prefabPath = ClanProvider.ProvideClanPrefabProvider().ProvideRankingContainerWidgetDefault();
            var unityViewPrefab = Resources.Load<GameObject>(prefabPath);
            // The prefab must carry a RankingController, or ProvideView fails when it calls
            // Initialize.
            return Object.Instantiate(unityViewPrefab).GetComponent<RankingController>();
        }

        private static RankingPresenter ProvidePresenter(Filter filter, RankingView view)
        {
            return new RankingPresenter(
                    view,
                    new RankingViewModel(filter),
                    ClanProvider.ProvideGetClansRanking(),
                    new Core.Actions.Clans.MapClan(ClanProvider.ProvideCountryService(), ClanProvider.ProvideEmblemService())
                );
        }
    }
}
