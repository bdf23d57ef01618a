using System.Collections.Generic;

namespace Garvotor.Sylania.AppSettings.Core.Domain
{
    /// <summary>
    /// A level and the rewards reaching it gives.
    /// </summary>
    public class LevelConfig
    {
        public readonly int Level;
        public readonly List<RewardItemConfig> Rewards;

        public LevelConfig(int level, List<RewardItemConfig> rewards)
        {
            Level = level;
            Rewards = rewards;
        }
    }
}
