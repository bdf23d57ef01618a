/*
 * Referral sources for the out-of-lives flow, each tagged with a metrics name. Several tags differ
 * from their members; for example, Rematch reports as classic_mode_rematch and TakeTurn as
 * take_turn.
 */
using Garvotor.Sylania.Shared.Core.Domain;

namespace Garvotor.Sylania.Inventory.Core.Domain
{
    public enum OutOfLivesReferral
    {
        [MetricsName("classic_mode_button")] ClassicMode,
        [MetricsName("suggested_friends_list")] SuggestedFriends,
        [MetricsName("social_tab")] SocialTab,
        [MetricsName("classic_mode_rematch")] Rematch,
        [MetricsName("take_turn")] TakeTurn,
        [MetricsName("accept_game")] AcceptGame,
        [MetricsName("streak_mode")] StreaksMode,
        [MetricsName("battle_mode")] BattleMode,
        [MetricsName("missions")] Missions
    }
}
