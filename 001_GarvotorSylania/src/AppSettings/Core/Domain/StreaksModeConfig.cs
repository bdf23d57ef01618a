namespace Garvotor.Sylania.AppSettings.Core.Domain
{
    /// <summary>
    /// Streaks mode: the power-up prices and the price of another chance.
    /// </summary>
    public class StreaksModeConfig
    {
        public readonly PowerUpsConfig PowerUps;
        public readonly AnotherChanceConfig AnotherChance;

        public StreaksModeConfig(PowerUpsConfig powerUps, AnotherChanceConfig anotherChance)
        {
            PowerUps = powerUps;
            AnotherChance = anotherChance;
        }
    }
}
