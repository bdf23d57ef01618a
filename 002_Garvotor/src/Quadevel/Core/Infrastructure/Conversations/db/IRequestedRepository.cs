/*
 * Stored set of requested item strings: insert, membership check, delete one with a bool result,
 * or delete all.
 */
using Quadevel.Core.Domain;
using System.Collections.Generic;

namespace Quadevel.Core.Infrastructure.Conversations.db
{
    public interface IRequestedRepository : Repository
    {
        IList<string> GetAll();
        void Insert(string item);
        bool Contains(string item);
        bool Delete(string item);
        void DeleteAll();
    }
}
