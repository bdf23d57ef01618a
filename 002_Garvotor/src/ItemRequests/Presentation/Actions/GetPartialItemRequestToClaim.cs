/*
 * Requester-side counterpart of the contributor processor. Update events are flattened into item
 * requests, and each request is asked for a requester contribution view for the logged-in user.
 * Only requests that yield a view become AsRequester contribution events.
 */
using System;
using Functional.Maybe;
using ItemRequests.Core;
using ItemRequests.Core.Domain;
using ItemRequests.Presentation.Model;
using UniRx;

namespace ItemRequests.Presentation.Actions
{
    public class GetPartialItemRequestToClaim
    {
        private readonly IObservable<ItemRequestEvent> itemRequestEventObservable;

        public GetPartialItemRequestToClaim(IObservable<ItemRequestEvent> itemRequestEventObservable)
        {
            this.itemRequestEventObservable = itemRequestEventObservable;
        }

        public IObservable<ContributionEvent> Execute()
        {
            return itemRequestEventObservable.Where(evt => evt.IsItemRequestUpdated())
               .SelectMany(evt => evt.GetItemRequests().ToObservable())
               .Select(itemRequest => ItemRequestContributionView.AsRequester(itemRequest, UserConfigurations.LoggedUserId))
               .Where(MaybeSomethingNothingHelpers.IsSomething)
               .Select(maybe => maybe.Value)
               .Select(ContributionEvent.AsRequester);
        }
    }
}
