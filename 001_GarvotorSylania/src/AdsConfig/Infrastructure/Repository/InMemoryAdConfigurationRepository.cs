using Garvotor.Ads.Framework;
using Garvotor.Sylania.AdsConfig.Core.Action;
using Garvotor.Sylania.AdsConfig.Core.Domain;
using Garvotor.Sylania.AppConfiguration.Repository;

namespace Garvotor.Sylania.AdsConfig.Infrastructure.Repository
{
    /// <summary>
    /// The ads configuration shipped with the game: iOS's on iOS, Android's on any other platform;
    /// the snapshot one in development, the production one otherwise.
    /// </summary>
    public class InMemoryAdConfigurationRepository : AdConfigurationRepository
    {
        private readonly EnvironmentResolver environmentResolver;
        private readonly PlatformResolver platformResolver;

        public InMemoryAdConfigurationRepository(EnvironmentResolver environmentResolver, PlatformResolver platformResolver)
        {
            this.environmentResolver = environmentResolver;
            this.platformResolver = platformResolver;
        }

        public Config GetConfiguration()
        {
            var development = environmentResolver.IsDevelopment();
            if (platformResolver.IsIos())
            {
                return ConfigParser.Parse(development ? AdsIosConfiguration.AdsIosSnapshot : AdsIosConfiguration.AdsIosProd);
            }

            return ConfigParser.Parse(development ? AdsAndroidConfiguration.AdsAndroidSnapshot : AdsAndroidConfiguration.AdsAndroidProd);
        }
    }
}
