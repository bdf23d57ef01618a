/*
 * Immutable reward reported by a rewarded video: a type string and an amount, passed to
 * AdEvents.OnReward and kept as the handler's last reward.
 */
namespace Garvotor.Ads.Formats
{
    public class RewardedVideoReward
    {
        public RewardedVideoReward(string type, double amount)
        {
            Type = type;
            Amount = amount;
        }

        public string Type
        {
            get;
            private set;
        }

        public double Amount
        {
            get;
            private set;
        }
    }
}
