/*
 * Shows a popup when another party creates a match request. Start hands DoStart to the feature
 * toggle under the key "match-request", and DoStart subscribes to created events and shows a match
 * popup with the requester, request id and ttl of each one.
 */
using System;
using Almenix.Core.Domain.FeatureToggles;
using Almenix.Core.Domain.MatchRequests;
using Almenix.Core.Domain.MatchRequests.Events;
using Almenix.Presentation.Navigations;
using UniRx;

namespace Almenix.Core.Processors.MatchRequests
{
    public class ProcessMatchRequestCreated : Startable
    {
        private readonly MatchRequestService matchRequestService;
        private readonly Navigator navigator;
        private readonly Domain.FeatureToggles.FeatureToggle featureToggle;

        public ProcessMatchRequestCreated(MatchRequestService matchRequestService, Navigator navigator, Domain.FeatureToggles.FeatureToggle featureToggle)
        {
            this.matchRequestService = matchRequestService;
            this.navigator = navigator;
            this.featureToggle = featureToggle;
        }

        public void Start()
        {
            // DoStart is handed to the toggle rather than called here, so whether anything is
            // subscribed depends on how the toggle handles this key.
            featureToggle.Do("match-request", DoStart);
        }

        private void DoStart()
        {
            matchRequestService.GetMatchRequestCreatedObservable()
                .Subscribe(delegate(MatchRequestCreatedEvent matchRequestCreatedEvent) {
                    // The ttl is forwarded to the popup exactly as it arrived in the event.
                    navigator.ShowMatchPopup(matchRequestCreatedEvent.RequestBy, matchRequestCreatedEvent.Id, matchRequestCreatedEvent.Ttl);
                });
        }
    }
}
