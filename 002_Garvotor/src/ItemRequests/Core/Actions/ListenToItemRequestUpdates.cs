/*
 * Stores each list of requests that the service reports, then announces the same list as an
 * updated event. ListenToItemRequestExpires and the reconnect cleanup act on that event.
 */
using System.Collections.Generic;
using ItemRequests.Core.Domain;
using UniRx;

namespace ItemRequests.Core.Actions
{
    /// <summary>
    /// Keeps the repository as the social server reports the requests, and passes each report on.
    /// </summary>
    public class ListenToItemRequestUpdates : Startable
    {
        private readonly ListenItemRequestService service;
        private readonly ItemRequestRepository repository;
        private readonly IObserver<ItemRequestEvent> itemRequestObserver;

        public ListenToItemRequestUpdates(ListenItemRequestService service, ItemRequestRepository repository,
            IObserver<ItemRequestEvent> itemRequestObserver)
        {
            this.service = service;
            this.repository = repository;
            this.itemRequestObserver = itemRequestObserver;
        }

        public void Start()
        {
            service.GetItemRequestUpdates().Subscribe(OnUpdated);
        }

        private void OnUpdated(IList<ItemRequest> itemRequests)
        {
            // The store is written before the event goes out, so handlers of the event that read
            // the repository run after the new list was put.
            repository.Put(itemRequests);
            itemRequestObserver.OnNext(ItemRequestEvent.BuildFromItemRequestUpdated(itemRequests));
        }
    }
}
