/*
 * Contract for a ranking tile that accepts a list of score values to show.
 */
using System.Collections.Generic;

namespace UsersRanking.Presentation
{
    public interface ScoreItemTile
    {
        void SetScoreList(IEnumerable<long> scores);
    }
}
