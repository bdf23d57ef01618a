/*
 * Game modes, each tagged with a MetricsName string. BINGO is tagged "tictac5_mode", the same
 * TicTac5 wording that GameType uses.
 */
using Garvotor.Sylania.Shared.Core.Domain;

namespace Garvotor.Sylania.Shared.Core
{
    public enum GameMode
    {
        [MetricsName("classic")] CLASSIC,
        [MetricsName("streaks_mode")] STREAKS,
        [MetricsName("battle_mode")] BATTLE,
        [MetricsName("battle_mode_friendly")] BATTLE_FRIENDLY,
        [MetricsName("tictac5_mode")] BINGO
    }
}
