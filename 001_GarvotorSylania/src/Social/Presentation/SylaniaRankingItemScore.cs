/*
 * Declares the same members as SylaniaInfoClanRankingScore, though neither interface extends the
 * other.
 */
using System;

namespace Garvotor.Sylania.Social.Presentation
{
    public interface SylaniaRankingItemScore
    {
        event Action RankingStarted;

        void Show(bool showSecondaryScore);

        void SetInitialElo(int initialElo);
    }
}
