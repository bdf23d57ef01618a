using Garvotor.Sylania.AppConfiguration.Service;
using Garvotor.Sylania.Bingo;

namespace Garvotor.Sylania.Integration.Bingo
{
    /// <summary>
    /// The score a bingo card must reach, as the app configuration sets it; a card asks once, when
    /// it is made. While the configuration sets none, the card aims at DefaultTargetScore, about
    /// fifteen right answers with a few lines.
    /// </summary>
    public class BingoConfigurationAdapter : BingoConfigurationFetcher
    {
        private const string TargetScoreKey = "bingo_target_score";
        private const int DefaultTargetScore = 300;

        private readonly AppConfigService appConfigService;

        public BingoConfigurationAdapter(AppConfigService appConfigService)
        {
            this.appConfigService = appConfigService;
        }

        public int GetTargetScore()
        {
            return appConfigService.GetConfig(TargetScoreKey, DefaultTargetScore);
        }
    }
}
