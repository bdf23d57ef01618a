/*
 * Contract for a ranking tile that accepts a list of score values to show.
 */
using System.Collections.Generic;

namespace Clans.Items
{
    public interface ClansRankingItemTile
    {
        void SetScoreList(IEnumerable<long> scores);
    }
}
