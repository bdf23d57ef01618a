/*
 * Holds item requests in a process-local dictionary keyed by Id, so a later Put with the same Id
 * replaces the earlier one and nothing outlives the process. Changes run synchronously, and
 * queries wrap their result in an observable.
 */
using System.Collections.Generic;
using System.Linq;
using Functional.Maybe;
using ItemRequests.Core.Domain;
using UniRx;

namespace ItemRequests.Core.Infrastructure
{
    public class InMemoryItemRequestRepository: ItemRequestRepository
    {
        private readonly Dictionary<string, ItemRequest> dictionary = new Dictionary<string, ItemRequest>();

        public void Put(IEnumerable<ItemRequest> itemRequests)
        {
            foreach (var itemRequest in itemRequests)
            {
                dictionary[itemRequest.Id] = itemRequest;
            }
        }

        public void Put(ItemRequest itemRequest)
        {
            dictionary[itemRequest.Id] = itemRequest;
        }

        public IObservable<List<ItemRequest>> FindAll()
        {
            // The snapshot is taken when FindAll is called, not when the observable is subscribed.
            return Observable.Return(GetAll().ToList());
        }

        public IObservable<ItemRequest> Find(string itemRequestId) {
            // Emits the match and completes, or completes with no item when the ID is null or
            // unknown.
            return Get(itemRequestId).SelectOrElse(Observable.Return, Observable.Empty<ItemRequest>);
        }

        public void Delete(IEnumerable<string> itemRequestIds)
        {
            foreach (string event_ in itemRequestIds)
            {
                dictionary.Remove(event_);
            }
        }

        public void Clear()
        {
            dictionary.Clear();
        }
        
        private Maybe<ItemRequest> Get(string itemRequestId)
        {
            if (itemRequestId == null) return Maybe<ItemRequest>.Nothing; 
            
            ItemRequest itemRequest;
            return dictionary.TryGetValue(itemRequestId, out itemRequest) ? itemRequest.ToMaybe() : Maybe<ItemRequest>.Nothing;
        }

        private IEnumerable<ItemRequest> GetAll()
        {
            // Copying to an array keeps the returned sequence stable if the dictionary changes
            // later.
            return dictionary.Values.ToArray();
        }
    }
}
