/*
 * Gives callers the AppConfigService from AppConfigurationServiceProvider through a static entry
 * point, so they need not reference the provider.
 */
using Garvotor.Sylania.AppConfiguration.Infraestructure.Provider;
using Garvotor.Sylania.AppConfiguration.Service;

namespace Garvotor.Sylania.AppConfiguration.Infraestructure
{
    public static class AppConfigServiceFactory
    {
        public static AppConfigService AppConfigService()
        {
            return AppConfigurationServiceProvider.ProvideAppConfigService();
        }
    }
}
