/*
 * Records a batch of item request ids as read by storing them in a repository, then announces the
 * same ids to an observer as a read event.
 */
using System.Collections.Generic;
using ItemRequests.Core.Domain;
using UniRx;

namespace ItemRequests.Core.Actions
{
    public class MarkItemRequestAsRead
    {
        private readonly ItemRequestReadRepository repository;

        private readonly IObserver<ItemRequestReadEvent> itemRequestReadObserver;

        public MarkItemRequestAsRead(ItemRequestReadRepository repository, IObserver<ItemRequestReadEvent> itemRequestReadObserver)
        {
            this.repository = repository;
            this.itemRequestReadObserver = itemRequestReadObserver;
        }

        public void Execute(IEnumerable<string> itemRequestIds)
        {
            // Put runs first, so if it throws, no read event reaches the observer.
            repository.Put(itemRequestIds);
            itemRequestReadObserver.OnNext(ItemRequestReadEvent.BuildFromItemRequestRead(itemRequestIds));
        }
    }
}
