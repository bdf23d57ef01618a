/*
 * Quest targets with fixed values 0 to 5, each carrying a MetricsName. NO_TARGET is 0, so
 * default(QuestTarget) is NO_TARGET.
 */
using Garvotor.Sylania.Shared.Core.Domain;

namespace Garvotor.Sylania.Quests.Presentation
{
    public enum QuestTarget
    {
        [MetricsName("no_target")] NO_TARGET = 0,
        [MetricsName("all")] ALL = 1,
        [MetricsName("streaks")] STREAKS_MODE = 2,
        [MetricsName("classic")] CLASSIC_MODE = 3,
        [MetricsName("battle")] BATTLE_MODE = 4,
        [MetricsName("lucky_spin")] LUCKY_SPIN = 5
    }
}
