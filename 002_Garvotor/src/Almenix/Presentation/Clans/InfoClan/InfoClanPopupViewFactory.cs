/*
 * Builds an InfoClanPopupPresenter for a given view, taking every other collaborator from
 * ClanProvider so that callers only supply the view.
 */
using Almenix.Infrastructure.Factories;

namespace Almenix.Presentation.Clans.InfoClan
{
    public static class InfoClanPopupViewFactory
    {
        public static InfoClanPopupPresenter ProvideClanInfoPopupPresenter(InfoClanPopupView view)
        {
            // Each call creates a new presenter, with each dependency requested from ClanProvider
            // at that moment.
            return new InfoClanPopupPresenter(
                view,
                ClanProvider.ProvideNavigator(),
                ClanProvider.ProvideAddClanUser(),
                ClanProvider.ProvideI18nTexts(),
                ClanProvider.ProvideIsConnected(),
                ClanProvider.ProvideClanAnalyticsEventSubject(),
                ClanProvider.ProvideIsUserInClan(),
                ClanProvider.ProvideHasLocalClan(),
                ClanProvider.ProvideSwitchClan(),
                ClanProvider.ProvideGetClanById(),
                ClanProvider.ProvideGetLocalClan(),
                ClanProvider.ProvideRestoreRemoteClan());
        }
    }
}
