/*
 * Keeps a MembersConnectionStatus per clan id; Get wraps its answer in a Maybe, so callers handle
 * a missing status without null.
 */
using Functional.Maybe;

namespace Almenix.Core.Domain.Clans
{
    public interface MembersConnectionStatusRepository
    {
        void Put(string clanId, MembersConnectionStatus membersConnectionStatus);

        Maybe<MembersConnectionStatus> Get(string clanId);
    }
}
