/*
 * Local store of item requests. Put takes a batch, FindAll and Find read asynchronously, Delete
 * removes entries by id, and Clear empties the store.
 */
using System.Collections.Generic;
using UniRx;
using UnityEngine;

namespace ItemRequests.Core.Domain
{
    public interface ItemRequestRepository
    {
        void Put(IEnumerable<ItemRequest> itemRequests);
        IObservable<List<ItemRequest>> FindAll();
        IObservable<ItemRequest> Find (string itemRequestId);
        void Delete (IEnumerable<string> itemRequestIds);
        void Clear ();
    }
}
