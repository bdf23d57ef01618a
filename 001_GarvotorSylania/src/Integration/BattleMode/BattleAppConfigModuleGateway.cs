/*
 * Reads battle settings from the remote app configuration under fixed keys and returns the raw
 * text. The battle module does any parsing and decides what to do when a key holds nothing usable.
 * Changing a key string here changes which setting is read.
 */
using Garvotor.Sylania.AppConfiguration.Service;
using Garvotor.Sylania.BattleMode.Shared;

namespace Garvotor.Sylania.Integration.BattleMode
{
    /// <summary>
    /// Battle settings from the remote app configuration, as the text the configuration holds.
    /// </summary>
    public class BattleAppConfigModuleGateway : BattleAppConfigGateway
    {
        private readonly AppConfigService appConfigService;

        public BattleAppConfigModuleGateway(AppConfigService appConfigService)
        {
            this.appConfigService = appConfigService;
        }

        public string GetPollingTimeInSeconds()
        {
            return appConfigService.GetConfig("battle_polling_time_in_seconds");
        }

        public string GetShowAdsOnChances()
        {
            return appConfigService.GetConfig("battle_show_ads_on_chances");
        }

        public string GetSecondsBetweenShownAds()
        {
            return appConfigService.GetConfig("battle_seconds_between_shown_ads");
        }
    }
}
