/*
 * Turns each async-match-created event into a conversion analytics event for that event's clan,
 * marked "succeed". Nothing is forwarded until Start runs. The subscription handle is discarded,
 * so forwarding lasts as long as the source stream. Calling Start twice subscribes twice and sends
 * each event twice.
 */
using System;
using Almenix.Core.Domain.MatchRequests.Analytics;
using Almenix.Core.Domain.MatchRequests.Events;
using Quadevel.Core.Events;
using UniRx;

namespace Almenix.Core.Processors.MatchRequests
{
    public class ProcessAsyncMatchRequestCreated : Startable
    {
        private readonly IObservable<AsyncMatchCreatedEvent> asyncMatchRequestCreatedObservable;
        private readonly IObserver<Domain.Clans.Events.AnalyticsEvent> analyticsObserver;

        public ProcessAsyncMatchRequestCreated(
            IObserver<Domain.Clans.Events.AnalyticsEvent> analyticsObserver,
            IObservable<AsyncMatchCreatedEvent> asyncMatchRequestCreatedObservable)
        {
            this.analyticsObserver = analyticsObserver;
            this.asyncMatchRequestCreatedObservable = asyncMatchRequestCreatedObservable;
        }

        public void Start()
        {
            // Only OnNext is handled; an error from the source reaches UniRx's default error
            // handling instead of this observer.
            asyncMatchRequestCreatedObservable.Subscribe(matchEvent =>
            {
                analyticsObserver.OnNext(ConversionAsyncMatchResultAnalyticsEvent.Create(matchEvent.ClanId, "succeed"));
            });
        }
    }
}
