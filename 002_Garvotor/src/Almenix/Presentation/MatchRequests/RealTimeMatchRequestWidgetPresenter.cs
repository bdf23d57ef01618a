/*
 * Drives the real-time match request widget: it shows online and total member counts and runs a
 * challenge request. Online counts come from OnlineUsersWatcher, started on OnResume and stopped
 * on OnPause, and are capped by the latest total from totalUsersUpdates, which Init subscribes to.
 * Pressing the challenge button opens a waiting popup, sends a create request and listens for
 * acceptance, failure, cancellation or expiry. Each of these ends in ExitViewFromCancelState,
 * which restores the widget and disposes that request's subscriptions. Analytics events record the
 * request and its result with the last known online count and clan id.
 */
using System;
using System.Linq;
using Almenix.Core.Actions.Clans;
using Almenix.Core.Actions.Connection;
using Almenix.Core.Actions.MatchRequests;
using Almenix.Core.Domain.Clans;
using Almenix.Core.Domain.Clans.Events;
using Almenix.Core.Domain.MatchRequests.Analytics;
using Almenix.Core.Domain.MatchRequests.Events;
using Almenix.Presentation.Navigations;
using Almenix.Utils;
using UniRx;
using Garvotor.I18n;
using Functional.Maybe;

namespace Almenix.Presentation.MatchRequests
{
    public class RealTimeMatchRequestWidgetPresenter
    {
        /// <summary>
        /// Online count shown by Init before any watcher report arrives.
        /// </summary>
        private const int PotentialInitialOnlineMemebersCount = 1;
        /// <summary>
        /// Duration passed to ShowToast when creating a request fails.
        /// </summary>
        private const int ToastDueTime = 5000;

        private readonly RealTimeMatchRequestWidgetView _widgetView;
        private readonly OnlineUsersWatcher onlineUsersWatcher;
        private readonly I18nTexts i18NTexts;
        private readonly IObservable<int> totalUsersUpdates;
        private readonly Subject<AnalyticsEvent> analyticsSubject;
        private readonly Navigator navigator; 
        private readonly CreateRealTimeMatchRequest requestRealTimeMatchRequest;
        private readonly Subject<MatchRequestAcceptedEvent> matchRequestEventSubject;
        private readonly IsConnected isConnected;
        private readonly GetConnectionChanges getConnectionChanges;

        private IDisposable totalParticipantsUpdatesDisposable;
        private IDisposable OnlineWatcherDisposable;
        /// <summary>
        /// Holds the cancel-event subscription; IsMatchRequestActive treats any non-null value as
        /// an active request.
        /// </summary>
        private IDisposable waitingOpponentDisposable;
        private IDisposable requestMatchRequestDisposable;
        /// <summary>
        /// Last report from the watcher, kept so a later total update or Init can re-apply the cap.
        /// </summary>
        private Maybe<OnlineUsers> currentOnlineUsers;
        private Maybe<int> totalParticipants;
        private int totalMembers;
        private WaitingOpponentView waitingOpponentView;
        private string clanId;
        /// <summary>
        /// Subscriptions of the current request; replaced by a new group on each button press and
        /// disposed when the request ends or the presenter is destroyed.
        /// </summary>
        private CompositeDisposable disposable = new CompositeDisposable();

        public RealTimeMatchRequestWidgetPresenter(RealTimeMatchRequestWidgetView widgetView, OnlineUsersWatcher onlineUsersWatcher, I18nTexts i18NTexts, Navigator navigator, CreateRealTimeMatchRequest requestRealTimeMatchRequest, Subject<MatchRequestAcceptedEvent> matchRequestEventSubject, IObservable<int> totalUsersUpdates, Subject<AnalyticsEvent> analyticsSubject, IsConnected isConnected, GetConnectionChanges getConnectionChanges)
        {
            _widgetView = widgetView;
            this.onlineUsersWatcher = onlineUsersWatcher;
            this.i18NTexts = i18NTexts;
            this.totalUsersUpdates = totalUsersUpdates;
            this.analyticsSubject = analyticsSubject;
            this.navigator = navigator;
            this.requestRealTimeMatchRequest = requestRealTimeMatchRequest;
            this.matchRequestEventSubject = matchRequestEventSubject;
            this.isConnected = isConnected;
            this.getConnectionChanges = getConnectionChanges;
        }

        /// <summary>
        /// Shows the placeholder count, shows the challenge button unless a request is active,
        /// re-applies any stored online report and subscribes to totals, whose first value arrives
        /// from Observable.Return.
        /// </summary>
        public void Init(string clanId)
        {
            _widgetView.ShowOnlineMembers();
            _widgetView.UpdateOnlineMembers(PotentialInitialOnlineMemebersCount);
            ConfigureCreateMatchRequestButton();
            currentOnlineUsers.Do(FixAndUpdateOnlineMembers);
            totalParticipantsUpdatesDisposable = totalUsersUpdates.Subscribe(OnParticipantsUpdate);
            this.clanId = clanId;
        }

        private void ConfigureCreateMatchRequestButton()
        {
            if (!IsMatchRequestActive())
            {
                _widgetView.ShowCreateMatchRequestButton();
            }
        }

        private bool IsMatchRequestActive()
        {
            return waitingOpponentDisposable != null;
        }

        private void FixAndUpdateOnlineMembers(OnlineUsers onlineMembers)
        {
            _widgetView.UpdateOnlineMembers(FixOnlineMembers(onlineMembers));
        }

        private void UpdateOnlineMembers(OnlineUsers onlineMembers)
        {
            currentOnlineUsers = onlineMembers.ToMaybe();

            FixAndUpdateOnlineMembers(onlineMembers);
        }

        /// <summary>
        /// Caps the online count at the known total so the online figure never exceeds it. For
        /// example, 7 online with a total of 5 gives 5; with no total yet, 7 is returned as is.
        /// </summary>
        private int FixOnlineMembers(OnlineUsers onlineMembers)
        {
            return totalParticipants.SelectOrElse(
                total => Math.Min(onlineMembers.GetCount(), total),
                () => onlineMembers.GetCount());
        }

        /// <summary>
        /// Stores the new total, shows it and re-caps the last online count against it.
        /// </summary>
        private void OnParticipantsUpdate(int totalParticipantsUpdated)
        {
            totalParticipants = totalParticipantsUpdated.ToMaybe();
            totalParticipants.Do(_widgetView.UpdateTotalMembers);
            currentOnlineUsers.Do(FixAndUpdateOnlineMembers);
        }

        /// <summary>
        /// The waiting popup is opened first because the subscriptions made next read from
        /// waitingOpponentView.
        /// </summary>
        public void OnCreateMatchRequestButtonPressed()
        {
            waitingOpponentView = navigator.ShowWaitingOpponentPopup();
            TrackMatchRequest();
            ConfigureViewForMatchRequest();
            SubscribeToMatchRequestEvents();
        }

        private void TrackMatchRequest()
        {
            // Uses the last online count, or 0 when no watcher report has arrived.
            analyticsSubject.OnNext(ConversionBattleRequestAnalyticsEvent.Create(currentOnlineUsers.Select((users) => users.GetCount()).OrElseDefault(), clanId));
        }

        private void ConfigureViewForMatchRequest()
        {
            _widgetView.ShowRequestConnectionStatusMessage(i18NTexts.GetText("TID_connecting"));
            _widgetView.DisableCreateMatchRequestButton();
            _widgetView.HideOnlineMembers();
        }

        /// <summary>
        /// A fresh group each time, since the previous one was disposed when its request ended.
        /// </summary>
        private void SubscribeToMatchRequestEvents()
        {
            disposable = new CompositeDisposable();
            disposable.Add(SubscribeToMatchRequestAcceptedEventSubject());
            disposable.Add(SubscribeToRequestMatchRequest());
            disposable.Add(SubscribeToWaitingOpponentCancelEvent());
            disposable.Add(SubscribeToWaitingOpponentExpiredEvent());
        }

        /// <summary>
        /// Take(1) reacts only to the first accepted event after this press: it closes the waiting
        /// popup, records succeed and restores the widget.
        /// </summary>
        private IDisposable SubscribeToMatchRequestAcceptedEventSubject()
        {
            return matchRequestEventSubject.Take(1)
                .Subscribe(matchEvent => {
                    waitingOpponentView.Close();
                    TrackMatchRequestResult("succeed");
                    ExitViewFromCancelState();
                });
        }

        private void TrackMatchRequestResult(string resultSuccess)
        {
            analyticsSubject.OnNext(ConversionBattleRequestResultAnalyticsEvent.Create(
                currentOnlineUsers
                .Select(users => users.GetCount())
                .OrElseDefault(),
                clanId,
                resultSuccess)
                );
        }

        /// <summary>
        /// Success values are ignored, since acceptance arrives through matchRequestEventSubject.
        /// An error shows a toast, closes the waiting popup and restores the widget without a
        /// result analytics event.
        /// </summary>
        private IDisposable SubscribeToRequestMatchRequest()
        {
            return requestRealTimeMatchRequest.Execute()
                .Subscribe(
                    _ => { },
                    (_) => {
                        navigator.ShowToast(i18NTexts.GetText("TID_clan_connection_opponent"), ToastDueTime);
                        waitingOpponentView.Close();
                        ExitViewFromCancelState();
                    });
        }

        /// <summary>
        /// The subscription is also stored in waitingOpponentDisposable, which is the value
        /// IsMatchRequestActive checks.
        /// </summary>
        private IDisposable SubscribeToWaitingOpponentCancelEvent()
        {
            return 
            waitingOpponentDisposable = waitingOpponentView.GetObservable()
                .Where(IsCancelledPopupEvent)
                .Subscribe(_ => {
                    TrackMatchRequestResult("cancel");
                    ExitViewFromCancelState();
                });
        }

        private IDisposable SubscribeToWaitingOpponentExpiredEvent()
        {
            return waitingOpponentView.GetObservable()
                .Where(IsExpiredPopupEvent)
                .Subscribe(_ =>
                {
                    TrackMatchRequestResult("expired");
                    ExitViewFromCancelState();
                });
        }

        /// <summary>
        /// Both filters compare PopupEvent values from the waiting popup's observable.
        /// </summary>
        private static bool IsCancelledPopupEvent(PopupEvent popupEvent)
        {
            return PopupEvent.Cancelled.Equals(popupEvent);
        }

        private static bool IsExpiredPopupEvent(PopupEvent popupEvent)
        {
            return PopupEvent.Expired.Equals(popupEvent);
        }

        /// <summary>
        /// Shows the cancelling text and hides the status label right after, brings back the button
        /// and online count, then disposes the current request's subscriptions.
        /// </summary>
        private void ExitViewFromCancelState()
        {
            _widgetView.ShowRequestConnectionStatusMessage(i18NTexts.GetText("TID_clan_cancelling"));
            _widgetView.HideConnectionStatusMessage();
            _widgetView.ShowCreateMatchRequestButton();
            _widgetView.ShowOnlineMembers();
            DisposeMatchRequestSubscriptions();
        }

        private void DisposeMatchRequestSubscriptions()
        {
            if (!disposable.IsDisposed)
                disposable.Dispose();
        }

        /// <summary>
        /// Releases the request, watcher and totals subscriptions; the null-conditional on totals
        /// covers destruction before Init.
        /// </summary>
        public void OnDestroy()
        {
            DisposeMatchRequestSubscriptions();
            DisposeOnlineWatcher();
            totalParticipantsUpdatesDisposable?.Dispose();
        }

        public void OnResume()
        {
            SubscribeToOnlineUsers();
        }

        /// <summary>
        /// Disposes any running watcher first so only one feeds UpdateOnlineMembers, then picks a
        /// path from the connectivity check at this moment.
        /// </summary>
        private void SubscribeToOnlineUsers()
        {
            DisposeOnlineWatcher();

            OnlineWatcherDisposable = isConnected.Execute() ? WatchOnlineUsers() : WatchOnlineUsersWhenInternetWereAvailable();
        }

        private IDisposable WatchOnlineUsers()
        {
            // On each error the callback re-runs SubscribeToOnlineUsers, which disposes this chain
            // and re-checks connectivity before building a new one.
            return onlineUsersWatcher.Observe()
                .OnErrorRetry<OnlineUsers, Exception>(e => SubscribeToOnlineUsers())
                .Subscribe(UpdateOnlineMembers);
        }

        /// <summary>
        /// Waits for a connection status of true, then starts watching; each true emission starts
        /// another watcher stream, merged by SelectMany.
        /// </summary>
        private IDisposable WatchOnlineUsersWhenInternetWereAvailable()
        {
            return getConnectionChanges.Execute()
                .Where(status => status)
                .SelectMany(_ => onlineUsersWatcher.Observe())
                .Subscribe(UpdateOnlineMembers);
        }

        public void OnPause()
        {
            DisposeOnlineWatcher();
        }

        /// <summary>
        /// Set to null after disposing so repeated pause or destroy calls skip it.
        /// </summary>
        private void DisposeOnlineWatcher()
        {
            OnlineWatcherDisposable?.Dispose();
            OnlineWatcherDisposable = null;
        }
    }
}
