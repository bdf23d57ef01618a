/*
 * Decides when the challenge button is visible and sends match requests from it. Init subscribes
 * to match-created events so the first one is reported to analytics. OnBindInvolvedUsers stores
 * the two user ids that a later OnChallengeBtnClick passes to CreateAsyncMatch.
 */
using Almenix.Core.Actions.MatchRequests;
using Almenix.Core.Domain.Clans.Events;
using Almenix.Core.Domain.MatchRequests.Analytics;
using Almenix.Core.Domain.MatchRequests.Events;
using UniRx;

namespace Almenix.Presentation.MatchRequests
{
    public class AsyncMatchWidgetPresenter
    {
        private readonly AsyncMatchWidgetView view;
        private readonly CreateAsyncMatch createAsyncMatch;
        private readonly IObserver<AnalyticsEvent> analyticsObserver;
        private readonly IObservable<AsyncMatchCreatedEvent> asyncMatchRequestCreatedObservable;

        private string requestBy;
        private string target;

        private CompositeDisposable disposable;

        public AsyncMatchWidgetPresenter(AsyncMatchWidgetView view, CreateAsyncMatch createAsyncMatch,
            IObserver<AnalyticsEvent> analyticsObserver, IObservable<AsyncMatchCreatedEvent> asyncMatchRequestCreatedObservable)
        {
            this.view = view;
            this.createAsyncMatch = createAsyncMatch;
            this.analyticsObserver = analyticsObserver;
            this.asyncMatchRequestCreatedObservable = asyncMatchRequestCreatedObservable;
        }

        public void Init()
        {
            SubscribeToMatchRequestEvents();
        }

        private void SubscribeToMatchRequestEvents()
        {
            disposable = new CompositeDisposable
            {
                SubscribeToAsyncMatchRequestCreated()
            };
        }

        private System.IDisposable SubscribeToAsyncMatchRequestCreated()
        {
            // Take(1) means only the first match-created event after Init is reported, as a
            // succeed conversion for that event's clan.
            return asyncMatchRequestCreatedObservable
                .Take(1)
                .Subscribe(matchEvent =>
                    analyticsObserver.OnNext(ConversionAsyncMatchResultAnalyticsEvent.Create(matchEvent.ClanId, "succeed")));
        }

        public void OnChallengeBtnClick()
        {
            // Uses the ids from the last OnBindInvolvedUsers call; before any bind both are still
            // null.
            createAsyncMatch.Execute(requestBy, target).Subscribe();
        }

        public void OnDestroy()
        {
            DisposeSubscriptions();
        }

        private void DisposeSubscriptions()
        {
            // The null check covers a presenter whose Init never ran.
            if (disposable != null && !disposable.IsDisposed)
            {
                disposable.Dispose();
            }
        }

        public void OnBindInvolvedUsers(string requestBy, string target)
        {
            this.requestBy = requestBy;
            this.target = target;

            // A user cannot challenge themself: equal ids, such as both "u1", hide the button.
            if (requestBy.Equals(target))
            {
                view.HideChallengeButton();
            }
            else
            {
                view.ShowChallengeButton();
            }
        }
    }
}
