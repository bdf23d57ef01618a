/*
 * Reads the ads configuration as text from AppConfigService and parses it into a framework Config.
 * It uses the iOS key on iOS and the Android key on any other platform.
 */
using Garvotor.Sylania.AppConfiguration.Service;
using UniRx;

namespace Garvotor.Sylania.AdsConfig.Core.Action
{
    public class RetrieveAdConfigurationFromFirebase : RetrieveAdConfiguration
    {
        private readonly PlatformResolver platformResolver;
        private readonly AppConfigService appConfigService;

        public RetrieveAdConfigurationFromFirebase(PlatformResolver platformResolver,
                                                   AppConfigService appConfigService)
        {
            this.platformResolver = platformResolver;
            this.appConfigService = appConfigService;
        }

        public IObservable<Garvotor.Ads.Framework.Config> Execute()
        {
            var textAssetAdsConfig = GetAdsConfig();
            // Parsing happens when Execute is called, not on subscription, so a parse error throws
            // from Execute instead of reaching the observable's error path. The result is emitted
            // once.
            var config = Garvotor.Ads.Framework.ConfigParser.Parse(textAssetAdsConfig);
            return Observable.Return(config);
        }

        private string GetAdsConfig()
        {
            if (platformResolver.IsIos())
            {
                return appConfigService.GetConfig("ads_configuration_ios");
            }

            return appConfigService.GetConfig("ads_configuration_android");
        }
    }
}
