using Garvotor.Sylania.AnotherChance.Shared;
using Garvotor.Sylania.Shared.UnityDelivery.Ads;

namespace Garvotor.Sylania.Integration.AnotherChance
{
    /// <summary>
    /// The another chance module asks the app's rewarded video service whether the another chance
    /// video is ready.
    /// </summary>
    public class AnotherChanceRewardedVideoModuleGateway : AnotherChanceRewardedVideoGateway
    {
        private const string AnotherChancePlacement = "another-chance-reward";

        private readonly RewardedVideoService rewardedVideoService;

        public AnotherChanceRewardedVideoModuleGateway(RewardedVideoService rewardedVideoService)
        {
            this.rewardedVideoService = rewardedVideoService;
        }

        public bool IsAvailable()
        {
            return rewardedVideoService.IsAvailable(AnotherChancePlacement);
        }
    }
}
