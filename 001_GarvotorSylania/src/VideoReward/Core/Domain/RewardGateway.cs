/*
 * Adds a reward for a referral source and returns the reward as an observable.
 */
using UniRx;

namespace Garvotor.Sylania.VideoReward.Core.Domain
{
    public interface RewardGateway
    {
        IObservable<Reward> AddReward(RewardReferral referral);
    }
}
