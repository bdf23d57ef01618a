/*
 * Ranking score display contract with a RankingStarted event and an initial Elo setter.
 */
using System;

namespace Garvotor.Sylania.Social.Presentation
{
    public interface SylaniaInfoClanRankingScore
    {
        event Action RankingStarted;

        void Show(bool showSecondaryScore);

        void SetInitialElo(int initialElo);
    }
}
