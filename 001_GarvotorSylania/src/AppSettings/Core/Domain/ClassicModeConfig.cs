namespace Garvotor.Sylania.AppSettings.Core.Domain
{
    /// <summary>
    /// Classic mode: the crowns a won game gives, the price of another chance and the power-up prices.
    /// </summary>
    public class ClassicModeConfig
    {
        public readonly RewardsConfig Rewards;
        public readonly AnotherChanceConfig AnotherChance;
        public readonly PowerUpsConfig PowerUps;

        public ClassicModeConfig(RewardsConfig rewards, AnotherChanceConfig anotherChance, PowerUpsConfig powerUps)
        {
            Rewards = rewards;
            AnotherChance = anotherChance;
            PowerUps = powerUps;
        }
    }
}
