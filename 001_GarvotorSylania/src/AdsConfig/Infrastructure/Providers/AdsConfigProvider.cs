using Garvotor.Sylania.AdsConfig.Core.Action;
using Garvotor.Sylania.AppConfiguration.Infraestructure;

namespace Garvotor.Sylania.AdsConfig.Infrastructure.Providers
{
    public static class AdsConfigProvider
    {
        /// <summary>
        /// The ad manager path (RetrieveAdConfigurationFromAdManager) needs an
        /// AdManagerConfigurationGateway, which no class of the project implements, so the
        /// configuration is the app configuration's (remote config, or its shipped defaults).
        /// </summary>
        public static RetrieveAdConfiguration RetrieveConfigByToggleAndAvailability()
        {
            return new RetrieveAdConfigurationFromFirebase(new PlatformResolverByCompilationDirective(),
                AppConfigServiceFactory.AppConfigService());
        }
    }
}
