namespace Garvotor.Sylania.Inventory.Core.Actions
{
    /// <summary>
    /// A main feature (missions, streaks mode): whether it is enabled, and the level that enables it.
    /// </summary>
    public class MainFeature
    {
        public MainFeature(bool enabled, int enabledAtLevel)
        {
            Enabled = enabled;
            EnabledAtLevel = enabledAtLevel;
        }

        public bool Enabled { get; private set; }
        public int EnabledAtLevel { get; private set; }
    }
}
