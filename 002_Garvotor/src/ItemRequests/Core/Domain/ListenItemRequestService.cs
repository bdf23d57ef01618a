/*
 * Emits updated lists of item requests as an observable stream.
 */
using System.Collections.Generic;
using UniRx;
using UnityEngine;

namespace ItemRequests.Core.Domain
{
    public interface ListenItemRequestService
    {
        IObservable<IList<ItemRequest>> GetItemRequestUpdates();
    }
}
