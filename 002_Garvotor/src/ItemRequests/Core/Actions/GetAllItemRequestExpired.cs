/*
 * Reads all stored requests on the given scheduler and keeps those for which ShouldExpire(now) is
 * false.
 */
using System.Collections.Generic;
using System.Linq;
using ItemRequests.Core.Domain;
using ItemRequests.Core.Utils;
using UniRx;

namespace ItemRequests.Core.Actions
{
    /// <summary>
    /// The stored requests whose time is over.
    /// </summary>
    public class GetAllItemRequestExpired
    {
        private readonly ItemRequestRepository repository;
        private readonly IScheduler scheduler;

        public GetAllItemRequestExpired(ItemRequestRepository repository, IScheduler scheduler)
        {
            this.repository = repository;
            this.scheduler = scheduler;
        }

        public IObservable<List<ItemRequest>> Execute()
        {
            return repository.FindAll().SubscribeOn(scheduler)
                .Select(itemRequests =>
                {
                    // One now is taken per batch, so every request in the list is judged against
                    // the same instant.
                    var now = DateTimeHelper.Now();
                    return itemRequests.Where(itemRequest => !itemRequest.ShouldExpire(now)).ToList();
                });
        }
    }
}
