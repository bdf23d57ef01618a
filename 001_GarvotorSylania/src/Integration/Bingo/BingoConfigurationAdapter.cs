using Garvotor.Sylania.AppConfiguration.Service;
using Garvotor.Sylania.Bingo;

namespace Garvotor.Sylania.Integration.Bingo
{
    /// <summary>
    /// The score a bingo card must reach; a card asks once, when it is made. A card played for an events
    /// challenge aims at the challenge's own target, which the events navigator hands on; else the app
    /// configuration sets it, and while it sets none, the card aims at DefaultTargetScore, about fifteen
    /// right answers with a few lines.
    /// </summary>
    public class BingoConfigurationAdapter : BingoConfigurationFetcher
    {
        private const string TargetScoreKey = "bingo_target_score";
        private const int DefaultTargetScore = 300;

        private readonly AppConfigService appConfigService;
        private int? challengeTargetScore;

        public BingoConfigurationAdapter(AppConfigService appConfigService)
        {
            this.appConfigService = appConfigService;
        }

        public void PlayChallenge(int targetScore)
        {
            challengeTargetScore = targetScore;
        }

        public int GetTargetScore()
        {
            return challengeTargetScore ?? appConfigService.GetConfig(TargetScoreKey, DefaultTargetScore);
        }
    }
}
