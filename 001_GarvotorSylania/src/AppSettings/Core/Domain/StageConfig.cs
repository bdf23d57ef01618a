using System.Collections.Generic;

namespace Garvotor.Sylania.AppSettings.Core.Domain
{
    /// <summary>
    /// A progress stage and the rewards completing it gives.
    /// </summary>
    public class StageConfig
    {
        public readonly int number;
        public readonly List<RewardItemConfig> rewards;

        public StageConfig(int number, List<RewardItemConfig> rewards)
        {
            this.number = number;
            this.rewards = rewards;
        }
    }
}
