/*
 * Keeps a collection of item request ids marked as read. Ids are added or deleted in batches,
 * Clear empties the collection, and GetAll fetches the whole list asynchronously.
 */
using System.Collections.Generic;
using UniRx;
using UnityEngine;

namespace ItemRequests.Core.Domain
{
    public interface ItemRequestReadRepository
    {
        void Put (IEnumerable<string> itemRequestIds);
        IObservable<List<string>> GetAll ();
        void Clear ();
        void Delete (IEnumerable<string> itemRequestIds);
    }
}
