/*
 * Supplies the shared AppConfigService by asking DependencyProvider for one and passing
 * CreateFirebaseAppConfigService as the way to build it. A service built this way combines a
 * fetcher with a disk repository and a memory repository.
 */
using Garvotor.Sylania.AppConfiguration.Repository;
using Garvotor.Sylania.AppConfiguration.Service;
using Garvotor.Sylania.Shared.Core.Service;
using Garvotor.Sylania.Shared.Infrastructure.Provider;

namespace Garvotor.Sylania.AppConfiguration.Infraestructure.Provider
{
    public class AppConfigurationServiceProvider
    {
        public static AppConfigService ProvideAppConfigService()
        {
            return DependencyProvider.GetOrInstanciate<AppConfigService>(CreateFirebaseAppConfigService);
        }

        private static AppConfigService CreateFirebaseAppConfigService()
        {
            var appConfigFetcher = GetAppConfigFetcher();
            var diskRepository = new AppConfigInDiskRepository();
            var memoryRepository = new AppConfigInMemoryRepository();

            return new AppConfigService(appConfigFetcher, diskRepository, memoryRepository);
        }

        private static AppConfigFetcher GetAppConfigFetcher()
        {
            AppConfigFetcher fileFetcher = new AppConfigFetcherFromLocalFile();
            AppConfigFetcher firebaseFetcher = new AppConfigFetcherFromFirebase();
            
            // The editor reads configuration from a local file; every other environment uses the
            // Firebase fetcher.
            var fetcher = ClientEnvironment.IsEditor() ? fileFetcher : firebaseFetcher;
            return fetcher;
        }
    }
}
