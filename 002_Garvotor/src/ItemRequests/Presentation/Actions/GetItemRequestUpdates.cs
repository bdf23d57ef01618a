/*
 * Flattens every update event into its item requests and emits one view per request for the
 * logged-in user, with no further filtering.
 */
using System;
using ItemRequests.Core;
using ItemRequests.Core.Domain;
using ItemRequests.Presentation.Model;
using UniRx;

namespace ItemRequests.Presentation.Actions
{
    public class GetItemRequestUpdates
    {
        private readonly IObservable<ItemRequestEvent> itemRequestEventObservable;

        public GetItemRequestUpdates(IObservable<ItemRequestEvent> itemRequestEventObservable)
        {
            this.itemRequestEventObservable = itemRequestEventObservable;
        }

        public IObservable<ItemRequestView> Execute()
        {
            return itemRequestEventObservable.Where(evt => evt.IsItemRequestUpdated())
               .SelectMany(evt => evt.GetItemRequests().ToObservable())
               .Select(itemRequest => ItemRequestView.From(itemRequest, UserConfigurations.LoggedUserId));
        }
    }
}
