/*
 * Turns each async-match-created event into a "succeed" result analytics event tagged with that
 * match's clan id. Nothing flows until Start subscribes. The subscription is not stored, so
 * calling Start twice would send two analytics events for each match.
 */
using AsyncMatchs.Core.Domain;
using UniRx;
using Almenix.Core;
using System;
using Almenix.Core.Domain.Clans.Events;
using Almenix.Core.Processors;

namespace AsyncMatchs.Core.Processors
{
    public class ProcessAsyncMatchCreated : Startable
    {
        private readonly IObservable<AsyncMatchCreatedEvent> asyncMatchRequestCreatedObservable;
        private readonly IObserver<AnalyticsEvent> analyticsObserver;

        public ProcessAsyncMatchCreated(IObserver<AnalyticsEvent> analyticsObserver,
            IObservable<AsyncMatchCreatedEvent> asyncMatchRequestCreatedObservable)
        {
            this.analyticsObserver = analyticsObserver;
            this.asyncMatchRequestCreatedObservable = asyncMatchRequestCreatedObservable;
        }

        public void Start()
        {
            asyncMatchRequestCreatedObservable
                .Subscribe(matchEvent =>
                {
                    // The clan id comes from the event itself, and the result is always
                    // ResultSuccess.
                    analyticsObserver.OnNext(
                        ConversionAsyncMatchResultAnalyticsEvent.Create(matchEvent.ClanId, ConversionAsyncMatchResultAnalyticsEvent.ResultSuccess));
                });
        }
    }
}
