namespace Garvotor.Sylania.AppSettings.Core.Domain
{
    /// <summary>
    /// A consumable and the level at which it unlocks.
    /// </summary>
    public class ConsumableFeatureConfig
    {
        public readonly string Consumable;
        public readonly int EnableAtLevel;

        public ConsumableFeatureConfig(string consumable, int enableAtLevel)
        {
            Consumable = consumable;
            EnableAtLevel = enableAtLevel;
        }
    }
}
