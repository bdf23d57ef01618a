/*
 * Answers battle mode's three feature switches by asking the application's feature checker on
 * every call; nothing is cached here. The switches are Elo rating, Elo rating for the opponent,
 * and the new question screen.
 */
using Garvotor.Sylania.BattleMode.Shared;
using Garvotor.Sylania.Shared.Core.Service;

namespace Garvotor.Sylania.Integration.BattleMode
{
    /// <summary>
    /// The battle module's feature switches, read from the app's feature checker.
    /// </summary>
    public class BattleFeatureCheckerModuleGateway : BattleFeatureCheckerGateway
    {
        private readonly FeatureChecker featureChecker;

        public BattleFeatureCheckerModuleGateway(FeatureChecker featureChecker)
        {
            this.featureChecker = featureChecker;
        }

        public bool IsEloRatingEnabled()
        {
            return featureChecker.IsEloRatingEnabled();
        }

        public bool IsEloRatingForOpponentEnabled()
        {
            return featureChecker.IsEloRatingForOpponentEnabled();
        }

        public bool IsNewQuestionScreenEnabled()
        {
            return featureChecker.IsNewQuestionScreenEnabled();
        }
    }
}
