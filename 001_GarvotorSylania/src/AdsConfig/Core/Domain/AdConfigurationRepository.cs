using Garvotor.Ads.Framework;

namespace Garvotor.Sylania.AdsConfig.Core.Domain
{
    /// <summary>
    /// The ads configuration kept locally (mediators and banner layouts).
    /// </summary>
    public interface AdConfigurationRepository
    {
        Config GetConfiguration();
    }
}
