using System;
using ItemRequests.Core.Domain;
using ItemRequests.Core.Utils;
using UniRx;

namespace ItemRequests.Core.Actions
{
    /// <summary>
    /// Milliseconds left before the logged user may ask again; 0 when nothing is stored or the
    /// time has passed.
    /// </summary>
    public class GetRemainingTimeToNewItemRequest
    {
        private readonly DateOfNextItemRequestRepository repository;

        public GetRemainingTimeToNewItemRequest(DateOfNextItemRequestRepository repository)
        {
            this.repository = repository;
        }

        public IObservable<long> Execute()
        {
            return repository.Get().Select(date => date.HasValue ? Math.Max(0L, date.Value - DateTimeHelper.NowInMillis()) : 0L);
        }
    }
}
