/*
 * Lists game modes, each tagged with a MetricsName string kept apart from the member name.
 */
using Garvotor.Sylania.Shared.Core.Domain;

namespace Garvotor.Sylania.Shared.Core
{
    public enum GameMode
    {
        [MetricsName("classic")]
        CLASSIC,
        [MetricsName("streaks_mode")]
        STREAKS,
        [MetricsName("battle_mode")]
        BATTLE,
        [MetricsName("battle_mode_friendly")]
        BATTLE_FRIENDLY,
        /// <summary>
        /// The tag here does not echo the member name, so renaming it leaves this string unchanged.
        /// </summary>
        [MetricsName("tictac5_mode")]
        BINGO
    }
}
