/*
 * Conversation storage: synchronous put, delete and list, lookup by remote id as an observable,
 * and a single conversation for a contact id as a Maybe.
 */
using System.Collections.Generic;
using UniRx;

namespace Quadevel.Core.Domain.Conversations
{
    public interface IConversationRepository : Repository
    {
        ICollection<Conversation> FindAll();

        IObservable<Conversation> FindByRemoteId(string remoteId);

        Functional.Maybe.Maybe<Conversation> FindSingleByUserId(string contactId);

        void Put(Conversation conversation);

        void Delete(string conversationId);

        IObservable<bool> Exists(string conversationId);
    }
}
