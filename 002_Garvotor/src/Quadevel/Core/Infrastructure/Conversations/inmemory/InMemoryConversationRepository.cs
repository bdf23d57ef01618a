/*
 * Keeps conversations in memory on top of DictionaryCacheDao's dictionary, keyed by GetSafeId.
 * Lookups run synchronously on the immediate scheduler. Their results come either as a Maybe or as
 * an observable that emits one conversation or completes empty.
 */
using Quadevel.Core.Domain;
using Quadevel.Core.Domain.Conversations;
using Quadevel.Core.Infrastructure.Daos;
using Functional.Maybe;
using System.Collections.Generic;
using System.Linq;
using UniRx;

namespace Quadevel.Core.Infrastructure.Conversations.inmemory
{
    public class InMemoryConversationRepository : DictionaryCacheDao<string, Conversation>, IConversationRepository
    {
        protected override string GetKey(Conversation value)
        {
            return value.GetSafeId();
        }

        public ICollection<Conversation> FindAll()
        {
            return GetAll().ToList();
        }

        /// <summary>
        /// Emits the conversation once and completes when found; otherwise it completes without
        /// emitting, so subscribers must treat completion alone as "not found".
        /// </summary>
        public IObservable<Conversation> FindByRemoteId(string remoteId)
        {
            return Get(remoteId)
                .SelectOrElse(conv => Observable.Return(conv, Scheduler.Immediate),
                () => Observable.Empty<Conversation>(Scheduler.Immediate));
        }

        /// <summary>
        /// When several single conversations contain the user, the first in GetAll's enumeration
        /// order is returned.
        /// </summary>
        public Maybe<Conversation> FindSingleByUserId(string contactId)
        {
            List<Conversation> conversationSingles = GetAll()
            .Where(c => c.ContainsUser(contactId) && c.IsSingle())
            .ToList();

            return conversationSingles.Count > 0 ? conversationSingles.First().ToMaybe() : Maybe<Conversation>.Nothing;
        }

        public void Put(Conversation conversation)
        {
            Insert(conversation);
            // Removes the copy stored under the tracking id once the conversation is keyed by a
            // different id. Example: if GetSafeId gives "r9" and TrackingId is "t1", "r9" is
            // inserted and any "t1" entry is deleted.
            if (!string.IsNullOrEmpty(conversation.TrackingId) && conversation.GetSafeId() != conversation.TrackingId)
            {
                Get(conversation.TrackingId).Do(c =>
                {
                    Delete(conversation.TrackingId);
                });
            }
        }

        public IObservable<bool> Exists(string conversationId)
        {
            // With the immediate scheduler, the check runs synchronously when someone subscribes.
            return Observable.Start(() => Get(conversationId).HasValue, Scheduler.Immediate);
        }

        public void Close()
        {
            Dictionary.Clear();
        }
    }
}
