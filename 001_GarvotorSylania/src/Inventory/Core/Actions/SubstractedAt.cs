/*
 * Places where a subtraction happens, each tagged with its metrics name. Two tags differ from
 * their members: Shop reports with a capital S, and BingoMode reports as tictac5_mode.
 */
using Garvotor.Sylania.Shared.Core.Domain;

namespace Garvotor.Sylania.Inventory.Core.Actions
{
    public enum SubstractedAt
    {
        [MetricsName("classic_mode")] ClassicMode,
        [MetricsName("streaks_mode")] StreaksMode,
        [MetricsName("battle_mode")] BattleMode,
        [MetricsName("battle_mode_friendly")] BattleFriendlyMode,
        [MetricsName("out_of_lives_popup")] OutOfLivesPopup,
        [MetricsName("minishop")] Minishop,
        [MetricsName("Shop")] Shop,
        [MetricsName("tictac5_mode")] BingoMode,
        [MetricsName("events")] Events
    }
}
