/*
 * Builds a MatchPopupPresenter for a given view, taking each collaborator from ClanProvider or
 * MatchRequestProvider; MatchPopup calls it once in OnCreate.
 */
using Almenix.Infrastructure.Factories;

namespace Almenix.Presentation.MatchRequests
{
    public static class MatchPopupFactory
    {
        public static MatchPopupPresenter ProvidePresenter(MatchPopupView view)
        {
            // Arguments follow the constructor's order: view, name lookup, accept action,
            // cancellation listener, analytics subject, texts, navigator and the external cancel
            // stream.
            return new MatchPopupPresenter(
                view,
                ClanProvider.ProvideGetClanMemberName(),
                MatchRequestProvider.ProvideAcceptMatchRequest(),
                MatchRequestProvider.ProvideProcessMatchRequestCancelled(),
                ClanProvider.ProvideClanAnalyticsEventSubject(),
                ClanProvider.ProvideI18nTexts(),
                ClanProvider.ProvideNavigator(),
                MatchRequestProvider.ProvideCancelMatchRequestObservable());
        }
    }
}
