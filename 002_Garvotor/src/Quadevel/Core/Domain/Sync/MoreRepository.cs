/*
 * Stores MoreDefinition paging entries per conversation and tracks a requested entry:
 * SetAsRequested marks it, GetRequested reads it as a Maybe and RemoveRequested clears it.
 */
using System.Collections.Generic;
using Quadevel.Core.Domain.Messages;
using Functional.Maybe;

namespace Quadevel.Core.Domain.Sync
{
    public interface MoreRepository : Repository
    {
        void Put(MoreDefinition newMoreDefinition);

        ICollection<MoreDefinition> FindAll();

        Maybe<MoreDefinition> Get(string conversationId);

        bool HasMorePages(string conversationId);

        void Delete(string conversationId);

        bool IsWaitingHistory();

        void SetAsRequested(MoreDefinition moreDef);

        Maybe<MoreDefinition> GetRequested();

        void RemoveRequested();
    }
}
