/*
 * Loads every stored item request and keeps those that pass the expiry check and are either active
 * or requested by the logged-in user. The kept requests are mapped to views for that user.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ItemRequests.Core;
using ItemRequests.Core.Domain;
using ItemRequests.Core.Utils;
using ItemRequests.Presentation.Model;
using UniRx;

namespace ItemRequests.Presentation.Actions
{
    public class GetInteractableItemRequests
    {
        private readonly ItemRequestRepository repository;

        public GetInteractableItemRequests(ItemRequestRepository repository)
        {
            this.repository = repository;
        }

        public IObservable<List<ItemRequestView>> Execute()
        {
            // Each list the repository emits becomes one filtered list; an empty list gives an
            // empty list.
            return repository.FindAll().Select(FilterActiveAndOwnItemRequest);
        }

        private static List<ItemRequestView> FilterActiveAndOwnItemRequest(List<ItemRequest> itemRequests)
        {
            // Read once, so every request in the list is checked against the same instant.
            DateTime timeReference = DateTimeHelper.Now();
            return itemRequests
               .Where(itemRequest =>
                        itemRequest.ShouldExpire(timeReference) &&
                        (itemRequest.IsActive() || itemRequest.IsRequestedBy(UserConfigurations.LoggedUserId)))
               .Select(itemRequest => ItemRequestView.From(itemRequest, UserConfigurations.LoggedUserId))
               .ToList();
        }
    }
}
