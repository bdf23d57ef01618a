/*
 * Battle match modes. Each value carries a MetricsName string: duel and friendly_team_duel.
 */
using Garvotor.Sylania.Shared.Core.Domain;

namespace Garvotor.Sylania.BattleMode.Core.Domain
{
    public enum BattleMatchMode
    {
        [MetricsName("duel")]
        DUEL,
        [MetricsName("friendly_team_duel")]
        FRIENDLY_TEAM_DUEL
    }
}
