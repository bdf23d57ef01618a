/*
 * Builds the parts of the clan search screen. ProvidePresenter wires a presenter to a given view
 * with texts, the search action, a connectivity check, location lookup, connection-change stream
 * and analytics subject. ProvideView only instantiates the prefab and returns its
 * SearchClanController; it neither creates a presenter nor initializes the controller.
 */
using Almenix.Presentation.Clans.MyClan;
using Almenix.Infrastructure.Factories;
using UnityEngine;
using Object = UnityEngine.Object;
using ViewNavigator.Infrastructure.Behaviours;

namespace Almenix.Presentation.Clans.SearchClans
{
    public static class SearchClanProvider
    {
        public static SearchClanPresenter ProvidePresenter(SearchClanView view)
        {
            return new SearchClanPresenter(
                view,
                ClanProvider.ProvideI18nTexts(),
                ClanProvider.ProvideSearchClan(),
                ClanProvider.ProvideIsConnected(),
                ClanProvider.ProvideGetLocation(),
                ClanProvider.ProvideGetConnectionChanges(),
                ClanProvider.ProvideClanAnalyticsEventSubject()
            );
        }
        public static UnityView ProvideView()
        {
            var prefabPath = ClanProvider.ProvideClanPrefabProvider().ProvideSearchClanPrefabPath();
            var unityViewPrefab = Resources.Load<GameObject>(prefabPath);
            // Returns null if the prefab has no SearchClanController.
            return Object.Instantiate(unityViewPrefab).GetComponent<SearchClanController>();
        }
    }

}
