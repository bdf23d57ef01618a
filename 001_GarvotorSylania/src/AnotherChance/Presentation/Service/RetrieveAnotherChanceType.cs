/*
 * Chooses between a video and a cash another chance. The constructor captures the repository and
 * gateways as delegates, so each Execute call reads their current state rather than a snapshot
 * taken at construction.
 */
using System;
using Garvotor.Sylania.AnotherChance.Core.Domain;
using Garvotor.Sylania.AnotherChance.Shared;
using Garvotor.Sylania.Shared.Core;

namespace Garvotor.Sylania.AnotherChance.Presentation.Service
{
    public class RetrieveAnotherChanceType
    {
        private readonly Func<bool> isVideoAvailable;
        private readonly Func<bool> isAnotherChanceFirstUse;
        private readonly Func<bool> isAnotherChanceAbTestingEnabled;
        private readonly Func<bool> hasTag;
        
        protected RetrieveAnotherChanceType() {}

        public RetrieveAnotherChanceType(AnotherChanceUsesRepository anotherChanceUsesByVideoRepository,
            AnotherChanceFeatureCheckerGateway featureCheckerGateway, AnotherChanceRewardedVideoGateway rewardedVideoGateway)
        {
            // True only when the repository's count is exactly 1; a count of 0 or 2 gives false.
            isAnotherChanceFirstUse = () => anotherChanceUsesByVideoRepository.Get() == 1;
            isAnotherChanceAbTestingEnabled = featureCheckerGateway.IsEnabled;
            isVideoAvailable = rewardedVideoGateway.IsAvailable;
        }

        /// <summary>
        /// Video needs the feature enabled, a video available and the first-use check to hold;
        /// anything else gives Cash. Because &amp;&amp; short-circuits, a disabled feature skips
        /// both the video and the repository checks. Example: feature enabled, video available and
        /// count 2 gives Cash.
        /// </summary>
        public virtual AnotherChanceType Execute()
        {
            return CanPresentByVideo() && IsAnotherChanceFirstUse() ? AnotherChanceType.Video : AnotherChanceType.Cash;
        }

        private bool CanPresentByVideo()
        {
            return IsFeatureToggleAbTestingEnabled() && IsVideoAvailable();
        }

        private bool IsAnotherChanceFirstUse()
        {
            return isAnotherChanceFirstUse();
        }

        private bool IsFeatureToggleAbTestingEnabled()
        {
            return isAnotherChanceAbTestingEnabled();
        }

        private bool IsVideoAvailable()
        {
            return isVideoAvailable();
        }
    }
}
