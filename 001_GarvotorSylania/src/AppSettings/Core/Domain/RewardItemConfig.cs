namespace Garvotor.Sylania.AppSettings.Core.Domain
{
    /// <summary>
    /// A reward: what is given and how many.
    /// </summary>
    public class RewardItemConfig
    {
        public readonly string type;
        public readonly int quantity;

        public RewardItemConfig(string type, int quantity)
        {
            this.type = type;
            this.quantity = quantity;
        }
    }
}
