namespace Garvotor.Sylania.AppSettings.Core.Domain
{
    /// <summary>
    /// The price of another chance.
    /// </summary>
    public class AnotherChanceConfig
    {
        public readonly int Cost;

        public AnotherChanceConfig(int cost)
        {
            Cost = cost;
        }
    }
}
