namespace Garvotor.Sylania.AppSettings.Core.Domain
{
    /// <summary>
    /// The price of refilling the lives.
    /// </summary>
    public class PayToRefillLivesConfig
    {
        public readonly int Cost;

        public PayToRefillLivesConfig(int cost)
        {
            Cost = cost;
        }
    }
}
