/*
 * Contract for a ranking row score widget, configured in one call with scores, both user ids and
 * an async match flag.
 */
using System.Collections.Generic;

namespace Almenix.Presentation.Clans.InfoClan
{
    public interface InfoClanRankingItemScore {
        void Configure(IEnumerable<long> scores, string loggedUserId, string targetUserId, bool enableAsyncMatch);
    }
}
