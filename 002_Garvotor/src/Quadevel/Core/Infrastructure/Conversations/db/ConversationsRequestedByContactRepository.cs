/*
 * Exposes an ExpiringListCacheDao of strings, built with a three-second span, through explicit
 * IRequestedRepository and Domain.Repository members that forward to the base class.
 */
using System;
using System.Collections.Generic;
using Quadevel.Core.Infrastructure.Daos;

namespace Quadevel.Core.Infrastructure.Conversations.db
{
    public class ConversationsRequestedByContactRepository : ExpiringListCacheDao<string>, IRequestedRepository
    {
        public ConversationsRequestedByContactRepository() : base(TimeSpan.FromSeconds(3))
        {
        }

        IList<string> 
        IRequestedRepository.GetAll()
        {
            // Explicit interface members cannot be called by simple name, so this call and the
            // ones below resolve to the inherited base methods rather than recursing.
            return GetAll();
        }

        void 
        IRequestedRepository.Insert(string item)
        {
            Insert(item);
        }

        bool 
        IRequestedRepository.Contains(string item)
        {
            return Contains(item);
        }

        bool
        IRequestedRepository.Delete(string item)
        {
            return Delete(item);
        }

        void
        IRequestedRepository.DeleteAll()
        {
            DeleteAll();
        }

        void
        Domain.Repository.Close()
        {
            Close();
        }
    }
}
