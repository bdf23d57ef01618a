/*
 * Holds per-conversation drafts and the set of unread conversation ids in memory. The unread
 * methods report whether they changed the set: one Unit when the set changed, and completion with
 * no value otherwise. That lets subscribers react only to real changes. Close empties both stores.
 */
using Quadevel.Core.Domain;
using Quadevel.Core.Domain.Conversations;
using Quadevel.Core.Infrastructure.Conversations.xmpp;
using Functional.Maybe;
using System.Collections.Generic;
using UniRx;

namespace Quadevel.Core.Infrastructure.Conversations.inmemory
{
    public class InMemoryConversationStateRepository : IConversationStateRepository
    {
        private readonly Dictionary<string, string> conversationsDraft = new Dictionary<string, string>();
        private readonly HashSet<string> unreadConversations = new HashSet<string>();

        public IObservable<Maybe<string>> GetDraft(string conversationId)
        {
            // No scheduler is passed, unlike the unread methods, so this runs on the library's
            // default scheduler for Start.
            return Observable.Start(delegate ()
            {
                string text;
                if (conversationsDraft.TryGetValue(conversationId, out text))
                    return text.ToMaybe();
                return Maybe<string>.Nothing;
            });
        }

        public void PutDraft(string conversationId, string draft)
        {
            // Overwrites any earlier draft; an empty string is stored as is, not removed.
            conversationsDraft[conversationId] = draft;
        }

        public IObservable<Unit> PutUnreadConversation(string conversationId)
        {
            // Example: the first add of "c1" emits one Unit; adding "c1" again completes empty.
            return unreadConversations.Add(conversationId) ? Observable.ReturnUnit() : Observable.Empty<Unit>(Scheduler.Immediate);
        }

        public IObservable<Unit> RemoveUnreadConversation(string conversationId)
        {
            // Removing an id that is not in the set completes empty.
            return unreadConversations.Remove(conversationId) ? Observable.ReturnUnit() : Observable.Empty<Unit>(Scheduler.Immediate);
        }

        /// <summary>
        /// Counts distinct ids, since the set ignores duplicates.
        /// </summary>
        public int GetUnreadConversationsCount()
        {
            return unreadConversations.Count;
        }

        public void Close()
        {
            conversationsDraft.Clear();
            unreadConversations.Clear();
        }
    }
}
