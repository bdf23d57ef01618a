namespace Garvotor.Sylania.Shared.Core.Service
{
    /// <summary>
    /// Tells whether a feature is switched on in the remote configuration.
    /// </summary>
    public interface FeatureToggleService
    {
        bool IsEnabled(string featureName);
    }
}
