using Garvotor.Sylania.AdsConfig.Core.Domain;
using UniRx;

namespace Garvotor.Sylania.AdsConfig.Core.Gateway
{
    /// <summary>
    /// Reads the ad spaces set up for this player from the ad manager.
    /// </summary>
    public interface AdManagerConfigurationGateway
    {
        IObservable<AdManagerConfiguration> GetConfiguration();
    }
}
