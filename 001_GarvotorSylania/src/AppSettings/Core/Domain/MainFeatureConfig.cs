/*
 * Immutable pair of a feature name and the level at which that feature becomes enabled.
 */
namespace Garvotor.Sylania.AppSettings.Core.Domain
{
    public class MainFeatureConfig
    {
        public MainFeatureConfig(string name, int enableAtLevel)
        {
            Name = name;
            EnableAtLevel = enableAtLevel;
        }

        public string Name { get; private set; }
        public int EnableAtLevel { get; private set; }
    }
}
