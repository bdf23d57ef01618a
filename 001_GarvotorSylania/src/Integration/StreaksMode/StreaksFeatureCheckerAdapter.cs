using Garvotor.Sylania.Shared.Core.Service;
using Garvotor.Sylania.StreaksMode.Shared;

namespace Garvotor.Sylania.Integration.StreaksMode
{
    /// <summary>
    /// Streaks mode's feature flags, read from the game's feature checker on every call.
    /// </summary>
    public class StreaksFeatureCheckerAdapter : StreaksFeatureCheckerGateway
    {
        private readonly FeatureChecker featureChecker;

        public StreaksFeatureCheckerAdapter(FeatureChecker featureChecker)
        {
            this.featureChecker = featureChecker;
        }

        public bool IsNewQuestionScreenEnabled()
        {
            return featureChecker.IsNewQuestionScreenEnabled();
        }
    }
}
