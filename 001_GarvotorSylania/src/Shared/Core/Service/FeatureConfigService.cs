namespace Garvotor.Sylania.Shared.Core.Service
{
    /// <summary>
    /// Reads a feature's value from the remote configuration.
    /// </summary>
    public interface FeatureConfigService
    {
        string GetConfig(string featureName);
    }
}
