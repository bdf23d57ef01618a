/*
 * Drives the real-time match request widget. Once Init has stored an id, a press on the create
 * button does four things. It waits for a match request type, opens a waiting-opponent popup,
 * sends a request analytics event, and switches the widget to a connecting state. It then
 * subscribes to four outcomes: acceptance, request failure, popup cancel and popup expiry. Each
 * outcome restores the widget through ExitViewFromCancelState, which also disposes the shared
 * composite so the other outcome subscriptions stop. OnDestroy disposes whatever is left.
 */
using System;
using Almenix.Core.Actions.MatchRequests;
using Almenix.Core.Domain.Clans.Events;
using Almenix.Core.Domain.MatchRequests.Analytics;
using Almenix.Core.Domain.MatchRequests.Events;
using Almenix.Presentation.Navigations;
using Garvotor.I18n;
using Functional.Maybe;
using UniRx;
using UnityEngine;

namespace Almenix.Presentation.MatchRequests
{
    public class MatchRequestPresenter
    {
        /// <summary>
        /// Passed to ShowToast as the duration of the connection-failure toast.
        /// </summary>
        private const int ToastDueTime = 5000;
        private readonly Navigator navigator;
        private readonly CreateRealTimeMatchRequest requestRealTimeMatchRequest;
        private readonly Subject<MatchRequestAcceptedEvent> matchRequestEventSubject;
        /// <summary>
        /// Starts as an empty composite so OnDestroy before any request has something to dispose.
        /// SubscribeToMatchRequestEvents replaces it for every request cycle.
        /// </summary>
        private CompositeDisposable disposable = new CompositeDisposable();
        private readonly I18nTexts i18NTexts;
        private readonly Func<IObservable<string>> matchRequestTypeProvider;
        private readonly Subject<AnalyticsEvent> analyticsSubject;
        private readonly Func<int> getOnlineCount;
        private readonly Action showOnlineMembers;
        private readonly RealTimeMatchRequestWidgetView widgetView;
        /// <summary>
        /// Empty until Init runs; while empty, button presses and result tracking do nothing.
        /// </summary>
        private Maybe<string> matchRequestId;

        public MatchRequestPresenter(RealTimeMatchRequestWidgetView widgetView,
            Navigator navigator,
            CreateRealTimeMatchRequest requestRealTimeMatchRequest,
            Subject<MatchRequestAcceptedEvent> matchRequestEventSubject,
            I18nTexts i18NTexts,
            Func<IObservable<string>> matchRequestTypeProvider,
            Subject<AnalyticsEvent> analyticsSubject,
            Func<int> getOnlineCount,
            Action showOnlineMembers)
        {
            this.widgetView = widgetView;
            this.navigator = navigator;
            this.requestRealTimeMatchRequest = requestRealTimeMatchRequest;
            this.matchRequestEventSubject = matchRequestEventSubject;
            this.i18NTexts = i18NTexts;
            this.matchRequestTypeProvider = matchRequestTypeProvider;
            this.analyticsSubject = analyticsSubject;
            this.getOnlineCount = getOnlineCount;
            this.showOnlineMembers = showOnlineMembers;
        }

        public void Init(string id)
        {
            // Calling Init again replaces the id used by later presses and result events.
            this.matchRequestId = id.ToMaybe();
        }

        public void OnCreateMatchRequestButtonPressed()
        {
            this.matchRequestId.Do(id =>
            {              
                // Each type the provider emits starts one request cycle. This subscription is not
                // added to the composite, so OnDestroy does not cancel it.
                matchRequestTypeProvider().Subscribe(matchRequestType =>
                {
                    WaitingOpponentView waitingOpponentView = navigator.ShowWaitingOpponentPopup();

                    // The view is switched to connecting before the outcome subscriptions exist.
                    // If an outcome fired synchronously while subscribing, the restore would
                    // otherwise be undone by ConfigureViewForMatchRequest.
                    TrackMatchRequest(id);
                    ConfigureViewForMatchRequest();
                    SubscribeToMatchRequestEvents(waitingOpponentView, matchRequestType);
                });
            });
        }

        private void TrackMatchRequestResult(string resultSuccess)
        {
            this.matchRequestId.Do(id =>
            {
                // Example: with 3 members online and id "duel", a cancel sends an event built from
                // (3, "duel", "cancel").
                var eventToTrack = ConversionBattleRequestResultAnalyticsEvent.Create(getOnlineCount(), id, resultSuccess);
                analyticsSubject.OnNext(eventToTrack);
            });
        }

        /// <summary>
        /// Returns the widget to idle. The status text is set to the cancelling string, the status
        /// message is hidden, the create button comes back and online members are shown again.
        /// Disposing last stops the remaining outcome subscriptions from handling later events.
        /// </summary>
        void ExitViewFromCancelState()
        {
            widgetView.ShowRequestConnectionStatusMessage(i18NTexts.GetText("TID_clan_cancelling"));
            widgetView.HideConnectionStatusMessage();
            widgetView.ShowCreateMatchRequestButton();
            showOnlineMembers();

            DisposeMatchRequestSubscriptions();
        }

        void TrackMatchRequest(string id)
        {
            // Uses the online count at the moment the button is pressed.
            analyticsSubject.OnNext(ConversionBattleRequestAnalyticsEvent.Create(getOnlineCount(), id));
        }

        void ConfigureViewForMatchRequest()
        {
            widgetView.ShowRequestConnectionStatusMessage(i18NTexts.GetText("TID_connecting"));
            widgetView.DisableCreateMatchRequestButton();
            widgetView.HideOnlineMembers();
        }

        void SubscribeToMatchRequestEvents(WaitingOpponentView waitingOpponentView, string matchRequestType)
        {
            // The previous cycle's composite was disposed when that cycle exited.
            disposable = new CompositeDisposable();
            // The acceptance listener is attached before the request is sent. An acceptance
            // published while Execute runs is therefore not missed, since a Subject does not
            // replay.
            disposable.Add(SubscribeToMatchRequestAcceptedEventSubject(waitingOpponentView));
            disposable.Add(SubscribeToRequestMatchRequest(waitingOpponentView, matchRequestType));
            disposable.Add(SubscribeToWaitingOpponentCancelEvent(waitingOpponentView));
            disposable.Add(SubscribeToWaitingOpponentExpiredEvent(waitingOpponentView));
        }

        IDisposable SubscribeToWaitingOpponentCancelEvent(WaitingOpponentView waitingOpponentView)
        {
            // The cancel and expiry handlers each subscribe separately to the same popup
            // observable and filter for their own event.
            return waitingOpponentView
                .GetObservable()
                .Where(IsCancelledPopupEvent)
                .Subscribe(_ =>
                {
                    TrackMatchRequestResult("cancel");
                    ExitViewFromCancelState();
                });
        }

        IDisposable SubscribeToWaitingOpponentExpiredEvent(WaitingOpponentView waitingOpponentView)
        {
            return waitingOpponentView
                .GetObservable()
                .Where(IsExpiredPopupEvent)
                .Subscribe(_ =>
                {
                    TrackMatchRequestResult("expired");
                    ExitViewFromCancelState();
                });
        }

        IDisposable SubscribeToRequestMatchRequest(WaitingOpponentView waitingOpponentView, string matchRequestType)
        {
            // Values and completion are ignored. Only an error restores the widget, after a toast
            // and closing the popup. No result analytics event is sent on this path.
            return requestRealTimeMatchRequest.Execute()
                .Subscribe(_ => { },
                    _ =>
                    {
                        navigator.ShowToast(
                            i18NTexts.GetText("TID_clan_connection_opponent"),
                            ToastDueTime);
                        waitingOpponentView.Close();
                        ExitViewFromCancelState();
                    });
        }

        IDisposable SubscribeToMatchRequestAcceptedEventSubject(WaitingOpponentView waitingOpponentView)
        {
            // Take(1) handles only the first acceptance. The event's content is not checked, so
            // any acceptance published on the shared subject counts.
            return matchRequestEventSubject
                .Take(1)
                .Subscribe(matchEvent =>
                {
                    // The popup closes before the result is tracked and the view is restored.
                    waitingOpponentView.Close();
                    TrackMatchRequestResult("succeed");
                    ExitViewFromCancelState();
                });
        }

        static bool IsCancelledPopupEvent(PopupEvent popupEvent)
        {
            return PopupEvent.Cancelled.Equals(popupEvent);
        }

        static bool IsExpiredPopupEvent(PopupEvent popupEvent)
        {
            return PopupEvent.Expired.Equals(popupEvent);
        }

        void DisposeMatchRequestSubscriptions()
        {
            // The guard lets OnDestroy follow an earlier exit without disposing the same composite
            // twice.
            if (!disposable.IsDisposed)
            {
                disposable.Dispose();
            }
        }

        public void OnDestroy()
        {
            DisposeMatchRequestSubscriptions();
        }
    }
}
