/*
 * Builds a SearchClanPresenter for the given view, taking each collaborator from ClanProvider;
 * SearchClanController calls it in OnCreate with itself as the view.
 */
using Almenix.Infrastructure.Factories;

namespace Almenix.Presentation.Clans.SearchClans
{
    public class SearchClanViewFactory
    {
        public static SearchClanPresenter ProvideSearchClanPresenter(SearchClanView view)
        {
            return new SearchClanPresenter(view,
                ClanProvider.ProvideNavigator(),
                ClanProvider.ProvideI18nTexts(),
                ClanProvider.ProvideSearchClan(),
                ClanProvider.ProvideIsConnected(),
                ClanProvider.ProvideGetLocation(),
                ClanProvider.ProvideGetConnectionChanges(),
                ClanProvider.ProvideEmblemService(), 
                ClanProvider.ProvideClanAnalyticsEventSubject()
            );
        }
    }
}
