/*
 * Turns the deserialized user-progress JSON into a UserProgressConfig of level rewards and stage
 * rewards. ToUserProgressConfig runs both mappers, and each copies every reward's type and
 * quantity into a RewardItemConfig, keeping list order.
 */
using System.Collections.Generic;
using System.Linq;
using Garvotor.Sylania.AppSettings.Core.Domain;
using Functional.Maybe;
using Newtonsoft.Json;

namespace Garvotor.Sylania.AppSettings.Core.Infrastructure.Response
{
    public class UserProgressResponse
    {
        [JsonProperty("level_rewards")]
        public LevelRewardsResponse LevelRewards;

        /// <summary>
        /// With NullValueHandling.Ignore, a null "stages" value leaves this field null, and
        /// MapToStagesConfig turns that into an empty list.
        /// </summary>
        [JsonProperty("stages", NullValueHandling = NullValueHandling.Ignore)]
        public List<StageRewardsResponse> StageRewardsResponse;

        public UserProgressConfig ToUserProgressConfig()
        {
            return new UserProgressConfig(MapToLevelConfig(), MapToStagesConfig());
        }

        private LevelRewardsConfig MapToLevelConfig()
        {
            // level_rewards, its levels and each rewards list are read without null checks, so
            // they must be present; for example, a level 3 entry with two rewards becomes
            // LevelConfig(3, two RewardItemConfigs).
            List<LevelConfig> levels = LevelRewards.Levels.Select(level =>
            {
                var levelRewards = level.Rewards.Select(reward => new RewardItemConfig(reward.type, reward.quantity))
                    .ToList();
                return new LevelConfig(level.Level, levelRewards);
            }).ToList();
            return new LevelRewardsConfig(levels);
        }

        private List<StageConfig> MapToStagesConfig()
        {
            if (!this.StageRewardsResponse.ToMaybe().HasValue)
            {
                return new List<StageConfig>();
            }
            return StageRewardsResponse.Select(stage =>
            {
                List<RewardItemConfig> rewards = stage.rewards
                    .Select(reward => new RewardItemConfig(reward.type, reward.quantity))
                    .ToList();
                return new StageConfig(stage.number, rewards);
            }).ToList();
        }
    }
}
