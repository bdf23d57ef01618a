using System.Collections.Generic;

namespace Garvotor.Sylania.AppSettings.Core.Domain
{
    /// <summary>
    /// The rewards of each level.
    /// </summary>
    public class LevelRewardsConfig
    {
        public readonly List<LevelConfig> Levels;

        public LevelRewardsConfig(List<LevelConfig> levels)
        {
            Levels = levels;
        }
    }
}
