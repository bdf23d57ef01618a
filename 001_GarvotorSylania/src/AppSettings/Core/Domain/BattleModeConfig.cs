namespace Garvotor.Sylania.AppSettings.Core.Domain
{
    /// <summary>
    /// Battle mode: the power-up prices.
    /// </summary>
    public class BattleModeConfig
    {
        public readonly PowerUpsConfig PowerUps;

        public BattleModeConfig(PowerUpsConfig powerUps)
        {
            PowerUps = powerUps;
        }
    }
}
