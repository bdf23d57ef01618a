/*
 * Read markers stored as long dates per user and conversation; Put emits a long, and Get returns a
 * Maybe.
 */
using Functional.Maybe;
using UniRx;

namespace Quadevel.Core.Domain.Messages
{
    public interface ReadsRepository
    {
        IObservable<long> Put(string userId, string conversationId, long date);

        Maybe<long> Get(string userId, string conversationId);
    }
}
