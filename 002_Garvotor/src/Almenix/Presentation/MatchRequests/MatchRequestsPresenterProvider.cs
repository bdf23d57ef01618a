/*
 * Assembles the presenters for the two clan match widgets from shared providers. The real-time
 * overload also builds a per-clan online members watcher and a total member count stream seeded
 * with the count the caller already knows. The async overload wires the async match creation
 * action and its created-event stream.
 */
using Almenix.Infrastructure.Factories;
using Almenix.Utils;
using UniRx;

namespace Almenix.Presentation.MatchRequests
{
    public static class MatchRequestsPresenterProvider
    {
        public static RealTimeMatchRequestWidgetPresenter ProvidePresenter(RealTimeMatchRequestWidgetView widgetView, string clanId, int totalMembers)
        {
            return new RealTimeMatchRequestWidgetPresenter(
                widgetView: widgetView,
                onlineUsersWatcher: ProvideClanOnlineMembersWatcher(clanId),
                i18NTexts: ClanProvider.ProvideI18nTexts(),
                navigator: ClanProvider.ProvideNavigator(),
                requestRealTimeMatchRequest: MatchRequestProvider.ProvideCreateMatchRequest(),
                matchRequestEventSubject: MatchRequestProvider.ProvideMatchRequestSubject(),
                totalUsersUpdates: ProvideTotalMembersUpdates(totalMembers),
                analyticsSubject: ClanProvider.ProvideClanAnalyticsEventSubject(),
                isConnected: ClanProvider.ProvideIsConnected(),
                getConnectionChanges: ClanProvider.ProvideGetConnectionChanges());
        }

        public static AsyncMatchWidgetPresenter ProvidePresenter(AsyncMatchWidgetView widgetView)
        {
            return new AsyncMatchWidgetPresenter(
                view: widgetView,
                createAsyncMatch: AsyncMatchProvider.ProvideCreateAsyncMatch(),
                analyticsObserver: ClanProvider.ProvideClanAnalyticsEventSubject(),
                asyncMatchRequestCreatedObservable: AsyncMatchProvider.ProvideAsyncMatchObservable());
        }

        /// <summary>
        /// Emits totalMembers first and then every value from the clan members amount stream, for
        /// example 12 at once and later 13 if that stream reports a change. The widget can
        /// therefore show a total before the shared stream emits.
        /// </summary>
        private static IObservable<int> ProvideTotalMembersUpdates(int totalMembers)
        {
            return Observable.Return(totalMembers).Concat(ClanProvider.ProvideClanMembersAmountObservable());
        }

        /// <summary>
        /// Watcher for one clan's online members, given the main thread scheduler, the async
        /// conversions scheduler and the online members action.
        /// </summary>
        private static ClanOnlineMembersWatcher ProvideClanOnlineMembersWatcher(string clanId)
        {
            return new ClanOnlineMembersWatcher(
                Scheduler.MainThread,
                Scheduler.DefaultSchedulers.AsyncConversions,
                ClanProvider.ProvideGetOnlineMembers(),
                clanId);
        }
    }
}
