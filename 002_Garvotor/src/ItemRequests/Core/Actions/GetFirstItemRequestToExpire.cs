/*
 * Reads all requests on the given scheduler and keeps those for which ShouldExpire(now) is true.
 * This filter is the complement of the one in GetAllItemRequestExpired.
 */
using System.Linq;
using Functional.Maybe;
using ItemRequests.Core.Domain;
using ItemRequests.Core.Utils;
using UniRx;

namespace ItemRequests.Core.Actions
{
    /// <summary>
    /// Of the requests still running, the one whose time ends first.
    /// </summary>
    public class GetFirstItemRequestToExpire
    {
        private readonly ItemRequestRepository repository;
        private readonly IScheduler scheduler;

        public GetFirstItemRequestToExpire(ItemRequestRepository repository, IScheduler scheduler)
        {
            this.repository = repository;
            this.scheduler = scheduler;
        }

        public IObservable<Maybe<ItemRequest>> Execute()
        {
            return repository.FindAll().SubscribeOn(scheduler)
                .Select(itemRequests =>
                {
                    var now = DateTimeHelper.Now();
                    // The earliest ExpiresAt wins: 10:02 beats 10:05. With no match,
                    // FirstOrDefault gives null, which ToMaybe turns into an empty Maybe.
                    return itemRequests.Where(itemRequest => itemRequest.ShouldExpire(now))
                        .OrderBy(itemRequest => itemRequest.ExpiresAt)
                        .FirstOrDefault()
                        .ToMaybe();
                });
        }
    }
}
