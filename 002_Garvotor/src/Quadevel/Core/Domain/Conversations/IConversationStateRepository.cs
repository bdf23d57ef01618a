/*
 * Per-conversation draft text and unread markers; a draft is read as a Maybe, so a missing draft
 * is empty rather than null.
 */
using Functional.Maybe;
using UniRx;

namespace Quadevel.Core.Domain.Conversations
{
    public interface IConversationStateRepository : Repository
    {
        IObservable<Maybe<string>> GetDraft(string conversationId); 

        void PutDraft(string conversationId, string draft);

        IObservable<Unit> PutUnreadConversation(string conversationId);

        IObservable<Unit> RemoveUnreadConversation(string conversationId);

        int GetUnreadConversationsCount();
    }
}
