/*
 * Decides whether to show the rate-the-app dialog and, if so, hands the display to the wrapped app
 * rater. The crown count is a function that is called on each check, so the threshold is compared
 * with the current value and not one captured at construction.
 */
using System;
using Garvotor.Sylania.AppConfiguration.Service;
using Garvotor.Sylania.Authentication.Core;
using Garvotor.Sylania.Shared.Core.Service;

namespace Garvotor.Sylania.AppRater
{
    /// <summary>
    /// Asks a logged-in player to rate the app once they hold the crowns the app configuration
    /// asks for, while the app rater is switched on.
    /// </summary>
    public class SylaniaAppRater
    {
        /// <summary>
        /// The key and fallback passed to GetConfig for the crown threshold.
        /// </summary>
        private const string MinimumCrownsKey = "app_rater_min_crowns";
        private const int DefaultMinimumCrowns = 1;

        private readonly Garvotor.AppRater.Domain.AppRater appRater;
        private readonly PlayerDetails playerDetails;
        private readonly FeatureChecker featureChecker;
        private readonly AppConfigService appConfigService;
        private readonly Func<int> crowns;

        public SylaniaAppRater(Garvotor.AppRater.Domain.AppRater appRater, PlayerDetails playerDetails,
            FeatureChecker featureChecker, AppConfigService appConfigService, Func<int> crowns)
        {
            this.appRater = appRater;
            this.playerDetails = playerDetails;
            this.featureChecker = featureChecker;
            this.appConfigService = appConfigService;
            this.crowns = crowns;
        }

        public void ShowIfApplies()
        {
            // The && chain short-circuits, so crowns() and the config lookup run only when the
            // feature is on and a player id is present. With a threshold of 1, a player holding 0
            // crowns sees nothing and one holding 1 sees the dialog.
            if (featureChecker.IsAppRaterEnable() && playerDetails.GetId().HasValue &&
                crowns() >= appConfigService.GetConfig(MinimumCrownsKey, DefaultMinimumCrowns))
            {
                appRater.Show();
            }
        }
    }
}
