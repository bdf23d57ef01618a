/*
 * Turns item-request update events into claimable contribution events for the logged-in user
 * acting as contributor. Each update event is flattened into its item requests, and each request
 * is asked for a contributor view for the current LoggedUserId. Only requests that yield a view
 * become events.
 */
using System;
using Functional.Maybe;
using ItemRequests.Core.Domain;
using ItemRequests.Presentation.Model;
using UniRx;

namespace ItemRequests.Core.Processors
{
    public class GetContributionsToClaimAsContributor
    {
        private readonly IObservable<ItemRequestEvent> itemRequestEventObservable;

        public GetContributionsToClaimAsContributor(IObservable<ItemRequestEvent> itemRequestEventObservable)
        {
            this.itemRequestEventObservable = itemRequestEventObservable;
        }

        public IObservable<ContributionEvent> Execute()
        {
            return itemRequestEventObservable
                .Where(evt => evt.IsItemRequestUpdated())
                .SelectMany(evt => evt.GetItemRequests().ToObservable())
                .Select(itemRequest => ItemRequestContributionView.AsContributor(itemRequest, UserConfigurations.LoggedUserId))
                .Where(MaybeSomethingNothingHelpers.IsSomething)
                .Select(maybe => maybe.Value)
                .Select(ContributionEvent.AsContributor);
        }
    }
}
