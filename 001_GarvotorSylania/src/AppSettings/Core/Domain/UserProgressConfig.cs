using System.Collections.Generic;

namespace Garvotor.Sylania.AppSettings.Core.Domain
{
    /// <summary>
    /// The rewards of each level and of each stage.
    /// </summary>
    public class UserProgressConfig
    {
        public readonly LevelRewardsConfig LevelRewards;
        public readonly List<StageConfig> Stages;

        public UserProgressConfig(LevelRewardsConfig levelRewards, List<StageConfig> stages)
        {
            LevelRewards = levelRewards;
            Stages = stages;
        }
    }
}
