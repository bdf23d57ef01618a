/*
 * Rewarded video ad that exposes its reward as a stream and also as a Maybe, which may hold no
 * reward.
 */
using Functional.Maybe;
using UniRx;

namespace Garvotor.Ads.Formats
{
	public interface IRewardedVideo : IAd
	{
		IObservable<RewardedVideoReward> OnReward { get; }
		Maybe<RewardedVideoReward> Reward { get; }
	}
}
