/*
 * Declares rewarded video ads keyed by placement id. Request loads one, IsAvailable checks it, and
 * Show calls onRewarded or onCancel.
 */
using System;

namespace Garvotor.Sylania.Shared.UnityDelivery.Ads
{
    public interface RewardedVideoService
    {
        void Request(string placementId);
        bool IsAvailable(string placementId);
        void Show(string placementId, Action onRewarded, Action onCancel);
    }
    
    /// <summary>
    /// Holds the string ids for the placementId parameters above.
    /// </summary>
    public static class PlacementIds
    {
        public const string RewardRoulette = "reward-roulette";
        public const string ClassicDuplicateReward = "classic-duplicate-reward";
        public const string OutOfLivesReward = "out-of-lives-reward";
    }
}
