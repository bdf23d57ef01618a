/*
 * Wraps an ExpiringListCacheDao of strings, created with a three-second span, and implements
 * IRequestedRepository and Domain.Repository explicitly so each member forwards to the base class.
 */
using System;
using System.Collections.Generic;
using Quadevel.Core.Infrastructure.Daos;

namespace Quadevel.Core.Infrastructure.Conversations.db
{
    public class ConversationsRequestedRepository : ExpiringListCacheDao<string>, IRequestedRepository
    {
        public ConversationsRequestedRepository() : base(TimeSpan.FromSeconds(3))
        {
        }

        IList<string> 
        IRequestedRepository.GetAll()
        {
            // Simple-name lookup does not see explicit members, so each bare call in this class
            // binds to the inherited method, not back to the interface member.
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
