/*
 * Emits a view for every updated item request that is completed and was requested by the logged-in
 * user, which is what that user has to claim.
 */
using System;
using ItemRequests.Core;
using ItemRequests.Core.Domain;
using ItemRequests.Presentation.Model;
using UniRx;

namespace ItemRequests.Presentation.Actions
{
    public class GetItemRequestToClaim
    {
        private readonly IObservable<ItemRequestEvent> itemRequestEventObservable;

        public GetItemRequestToClaim(IObservable<ItemRequestEvent> itemRequestEventObservable)
        {
            this.itemRequestEventObservable = itemRequestEventObservable;
        }

        public IObservable<ItemRequestView> Execute()
        {
            return itemRequestEventObservable.Where(evt => evt.IsItemRequestUpdated())
               .SelectMany(evt => evt.GetItemRequests().ToObservable())
               .Where(itemRequest => itemRequest.IsCompleted())
               .Where(itemRequest => itemRequest.IsRequestedBy(UserConfigurations.LoggedUserId))
               .Select(itemRequest => ItemRequestView.From(itemRequest, UserConfigurations.LoggedUserId));
        }
    }
}
