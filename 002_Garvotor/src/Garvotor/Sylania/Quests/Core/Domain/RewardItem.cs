namespace Garvotor.Sylania.Quests.Core.Domain
{
    /// <summary>
    /// One item of a quest's reward: its type and amount.
    /// </summary>
    public class RewardItem
    {
        public readonly RewardType type;
        public readonly int amount;

        public RewardItem(RewardType type, int amount)
        {
            this.type = type;
            this.amount = amount;
        }
    }
}
