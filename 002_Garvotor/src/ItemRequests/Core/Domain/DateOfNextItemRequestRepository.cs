/*
 * Stores a single long date for the next item request; Get emits a Maybe, so a missing date is
 * explicit.
 */
using Functional.Maybe;
using UniRx;
using System;

namespace ItemRequests.Core.Domain
{
    public interface DateOfNextItemRequestRepository
    {
        void Put(long date);
        IObservable<Maybe<long>> Get();
        void Clear();
    }
}
