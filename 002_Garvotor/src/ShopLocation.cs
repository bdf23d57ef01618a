/*
 * Lists the places a shop can be opened from; the first seven values carry a MetricsName string
 * attribute, and the remaining seven have none.
 */
using Garvotor.Sylania.Shared.Core.Domain;

/// <summary>
/// Values are implicitly numbered from 0 in declaration order, so inserting or reordering members
/// changes their underlying integers.
/// </summary>
public enum ShopLocation
{
    [MetricsName("shop_tab")]
    ShopScreen,
    [MetricsName("streaks_mode")]
    StreaksMode,
    [MetricsName("classic_mode")]
    ClassicMode,
    [MetricsName("battle_mode")]
    BattleMode,
    [MetricsName("bingo_mode")]
    BingoMode,
    [MetricsName("minishop_classic")]
    ClassicModeMinishop,
    [MetricsName("minishop_battle")]
    BattleModeMinishop,
    StreaksModeMinishop,
    InApp,
    OutOfLivesPopup,
    OutOfLivesPopupConsumption,
    OutOfEnergy,
    Events,
    HeadStartPackPopup
}
