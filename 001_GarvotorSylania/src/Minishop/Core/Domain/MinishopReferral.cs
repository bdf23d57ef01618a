/*
 * Minishop referral values with metrics names; Match is the only member without a MetricsName
 * attribute.
 */
using Garvotor.Sylania.Shared.Core.Domain;

namespace Garvotor.Sylania.Minishop.Core.Domain
{
    public enum MinishopReferral
    {
        [MetricsName("classic_mode")] ClassicMode,

        [MetricsName("streak_mode")] StreaksMode,

        [MetricsName("battle_mode")] BattleMode,

        Match
    }
}
