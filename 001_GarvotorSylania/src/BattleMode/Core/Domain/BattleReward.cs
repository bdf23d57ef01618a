/*
 * Immutable pair of a currency and an amount; IsCrown tells whether the reward is paid in Crowns.
 */
namespace Garvotor.Sylania.BattleMode.Core.Domain
{
    public struct BattleReward
    {
        public readonly BattleCurrency currency;
        public readonly int amount;

        public BattleReward(BattleCurrency currency, int amount)
        {
            this.currency = currency;
            this.amount = amount;
        }

        public bool IsCrown()
        {
            return currency == BattleCurrency.Crowns;
        }
    }
}
