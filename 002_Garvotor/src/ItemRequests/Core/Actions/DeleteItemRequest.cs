/*
 * Removes the given requests and their read marks from both repositories. It then sends one
 * deleted event on each stream: the request event carries the reason, and the read event carries
 * only the ids.
 */
using System.Collections.Generic;
using System.Linq;
using ItemRequests.Core.Domain;
using UniRx;

namespace ItemRequests.Core.Actions
{
    /// <summary>
    /// Drops requests and their read marks, and tells both change streams.
    /// </summary>
    public class DeleteItemRequest
    {
        private readonly ItemRequestRepository repository;
        private readonly ItemRequestReadRepository readRepository;
        private readonly IObserver<ItemRequestEvent> itemRequestObserver;
        private readonly IObserver<ItemRequestReadEvent> itemRequestReadObserver;

        public DeleteItemRequest(ItemRequestRepository repository, ItemRequestReadRepository readRepository,
            IObserver<ItemRequestEvent> itemRequestObserver, IObserver<ItemRequestReadEvent> itemRequestReadObserver)
        {
            this.repository = repository;
            this.readRepository = readRepository;
            this.itemRequestObserver = itemRequestObserver;
            this.itemRequestReadObserver = itemRequestReadObserver;
        }

        public void Execute(IEnumerable<string> itemRequestIds, DeleteReason reason)
        {
            // The ids are enumerated once here, so a lazy sequence is not re-run for each of the
            // four calls below.
            var ids = itemRequestIds.ToList();
            // An empty batch returns at once, with no deletes and no events, so callers may pass
            // empty lists freely.
            if (ids.Count == 0) return;
            repository.Delete(ids);
            readRepository.Delete(ids);
            itemRequestObserver.OnNext(ItemRequestEvent.BuildFromItemRequestDeleted(ids, reason));
            itemRequestReadObserver.OnNext(ItemRequestReadEvent.BuildFromItemRequestDeleted(ids));
        }
    }
}
