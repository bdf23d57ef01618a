/*
 * Caches one MoreDefinition per conversation id and holds a single slot for the history request
 * currently awaited. Put updates the existing entry for a conversation or inserts a new one.
 * HasMorePages is true whenever an entry exists, whatever its total. SetAsRequested overwrites the
 * slot and RemoveRequested empties it. Close clears the dictionary but leaves the requested slot
 * as it is.
 */
using System.Collections.Generic;
using System.Linq;
using Quadevel.Core.Infrastructure.Daos;
using Quadevel.Core.Domain.Messages;
using Quadevel.Core.Domain.Sync;
using Functional.Maybe;

namespace Quadevel.Core.Infrastructure.Sync
{
    public class InMemoryMoreRepository : DictionaryCacheDao<string, MoreDefinition>, MoreRepository
    {
        private Maybe<MoreDefinition> moreRequested = Maybe<MoreDefinition>.Nothing;
        
        public InMemoryMoreRepository()
        {
        }

        protected override string GetKey(MoreDefinition value)
        {
            return value.ConversationId;
        }

        public void Put(MoreDefinition newMoreDefinition)
        {
            Get(newMoreDefinition.ConversationId).Do(m => Update(newMoreDefinition)).DoWhenAbsent(() => Insert(newMoreDefinition));
        }

        public ICollection<MoreDefinition> FindAll()
        {
            return GetAll().ToList();
        }

        public bool HasMorePages(string conversationId)
        {
            return Get(conversationId).HasValue;
        }

        public bool IsWaitingHistory()
        {
            return moreRequested.HasValue;
        }

        public void SetAsRequested(MoreDefinition moreDef)
        {
            moreRequested = moreDef.ToMaybe();
        }

        public Maybe<MoreDefinition> GetRequested()
        {
            return moreRequested;
        }

        public void RemoveRequested()
        {
            moreRequested = Maybe<MoreDefinition>.Nothing;
        }

        public void Close()
        {
            Dictionary.Clear();
        }

        /// <summary>
        /// Removes the entry straight from the dictionary; an unknown id does nothing, because
        /// Dictionary.Remove just returns false.
        /// </summary>
        public override void Delete(string conversationId)
        {
            Dictionary.Remove(conversationId);
        }
    }
}
