/*
 * Unread tracking per user. Put stores an UnreadDefinition for a user, and Get and Delete take a
 * user id and a conversation id; all three return observables. The two counts, unread
 * conversations for a user and unreads in one conversation, return an int directly.
 */
using Functional.Maybe;
using UniRx;

namespace Quadevel.Core.Domain.Messages
{
    public interface UnreadsRepository
    {
        IObservable<UnreadDefinition> Put(string userId, UnreadDefinition unreadDef);

        IObservable<Maybe<UnreadDefinition>> Get(string userId, string conversationId);

        IObservable<UniRx.Unit> Delete(string userId, string conversationId);

        int GetUnreadConversationsCount(string userId);

        int GetUnreads(string userId, string conversationId);
    }
}
