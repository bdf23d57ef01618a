/*
 * Decides the outcome of an incoming match request popup and records it in analytics. OnCreate
 * stores the clan id, resolves the requester's display name into the view, listens to two
 * cancellation sources and starts a ttl timer. Accept, dismiss, a cancellation event or timer
 * expiry each drive the view's ConfirmAndClose or CancelAndClose. Accepting also runs the accept
 * action for the stored clan id and shows a toast if it fails. Subscriptions held in
 * compositeDisposable live until the view calls OnDestroy.
 */
using System;
using Almenix.Core.Actions.Clans;
using Almenix.Core.Actions.MatchRequests;
using Almenix.Core.Processors.MatchRequests;
using UniRx;
using UnityEngine;
using Garvotor.I18n;
using Almenix.Core.Domain.Clans.Events;
using Almenix.Core.Domain.MatchRequests.Events;
using Almenix.Presentation.Navigations;

namespace Almenix.Presentation.MatchRequests
{
    public class MatchPopupPresenter
    {
        private readonly CompositeDisposable compositeDisposable = new CompositeDisposable();
        private readonly MatchPopupView matchPopup;
        private readonly GetClanMemberName getClanMemberName;
        private readonly AcceptRealTimeMatchRequest acceptRealTimeMatchRequest;
        private readonly ListenMatchRequestCancelled listenMatchRequestCancelled;
        private readonly Subject<AnalyticsEvent> analyticsSubject;
        private readonly IObservable<Unit> cancelMatchRequestPopUpObservable;

        /// <summary>
        /// Set in OnCreate and used by accept and every analytics event, so OnCreate must run
        /// before any of them.
        /// </summary>
        private string clanId;

        private readonly I18nTexts i18NTexts;
        private Navigator navigator;

        /// <summary>
        /// Duration passed to ShowToast when accepting fails.
        /// </summary>
        private const int ToastDueTime = 2000;

        public MatchPopupPresenter(MatchPopupView matchPopup, GetClanMemberName getClanMemberName, AcceptRealTimeMatchRequest acceptRealTimeMatchRequest, ListenMatchRequestCancelled listenMatchRequestCancelled, Subject<AnalyticsEvent> analyticsSubject, I18nTexts i18NTexts, Navigator navigator, IObservable<Unit> cancelMatchRequestPopUpObservable)
        {
            this.matchPopup = matchPopup;
            this.getClanMemberName = getClanMemberName;
            this.acceptRealTimeMatchRequest = acceptRealTimeMatchRequest;
            this.listenMatchRequestCancelled = listenMatchRequestCancelled;
            this.analyticsSubject = analyticsSubject;
            this.i18NTexts = i18NTexts;
            this.navigator = navigator;
            this.cancelMatchRequestPopUpObservable = cancelMatchRequestPopUpObservable;
        }

        /// <summary>
        /// The value arriving as requesterId comes from the bundle's requester-name key and is
        /// looked up to get the member name shown in the popup.
        /// </summary>
        public void OnCreate(string requesterId, string clanId, int ttl)
        {
            this.clanId = clanId;
            GetRequesterName(requesterId);

            ListenOnMatchRequestCancelled();

            ScheduleClosePopupWithTtl(ttl);
        }

        /// <summary>
        /// Closes the popup as expired after ttl seconds; for example, ttl 30 fires once after 30
        /// s. A ttl of 0, which is also the default for a missing key, expires as soon as the timer
        /// runs.
        /// </summary>
        private void ScheduleClosePopupWithTtl(int ttl)
        {
            compositeDisposable.Add(Observable.Timer(TimeSpan.FromSeconds(ttl))
                .Subscribe(_ => OnTimerIsOver()));
        }

        /// <summary>
        /// Reported as expired, separate from the dismiss result that OnDismissMatchRequest sends.
        /// </summary>
        private void OnTimerIsOver()
        {
            matchPopup.CancelAndClose();
            TrackMatchRequestReceived("expired");
        }

        public void OnDestroy()
        {
            if (!compositeDisposable.IsDisposed) compositeDisposable.Dispose();
        }

        /// <summary>
        /// The view closes before the accept action is started, and the accept analytics event is
        /// sent right away, before that action reports success or failure.
        /// </summary>
        public void OnAcceptMatchRequest()
        {
            matchPopup.ConfirmAndClose();
            
            acceptRealTimeMatchRequest.Execute(clanId)
                .Subscribe(_ => { }, e => {
                    navigator.ShowToast(i18NTexts.GetText("TID_clan_connection_opponent"), ToastDueTime);
                }
                );
                
            TrackMatchRequestReceived("accept");
        }

        public void OnDismissMatchRequest()
        {
            matchPopup.CancelAndClose();
            TrackMatchRequestReceived("dismiss");
        }

        private void TrackMatchRequestReceived(string result)
        {
            analyticsSubject.OnNext(ConversionBattleReceivedAnalyticsEvent.Create(result, clanId));
        }

        /// <summary>
        /// A domain cancellation event and the injected cancel stream both lead to the dismiss
        /// path, so the popup closes and logs dismiss whichever one fires.
        /// </summary>
        private void ListenOnMatchRequestCancelled()
        {
            compositeDisposable.Add(listenMatchRequestCancelled.Execute()
                .Subscribe((matchRequestCancelledEvent) => OnDismissMatchRequest()));
            compositeDisposable.Add(cancelMatchRequestPopUpObservable.Subscribe((u) => OnDismissMatchRequest()));
        }

        /// <summary>
        /// On failure only a debug log is written, and the message text keeps what it showed
        /// before.
        /// </summary>
        private void GetRequesterName(string requesterId)
        {
            getClanMemberName.Execute(requesterId)
                .Subscribe(
                    (memberName) => { matchPopup.SetRequesterName(memberName); },
                    (exception) => { Debug.Log("Missing RequesterNameParam"); });
        }
    }
}
