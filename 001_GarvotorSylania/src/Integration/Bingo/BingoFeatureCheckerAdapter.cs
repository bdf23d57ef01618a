using Garvotor.Sylania.Bingo.Shared;
using Garvotor.Sylania.Shared.Core.Service;

namespace Garvotor.Sylania.Integration.Bingo
{
    /// <summary>
    /// Bingo's switch for the events it is played from, read from the app's feature checker.
    /// </summary>
    public class BingoFeatureCheckerAdapter : BingoFeatureCheckerGateway
    {
        private readonly FeatureChecker featureChecker;

        public BingoFeatureCheckerAdapter(FeatureChecker featureChecker)
        {
            this.featureChecker = featureChecker;
        }

        public bool IsEventsFeatureEnabled()
        {
            return featureChecker.IsEventsFeatureEnabled();
        }
    }
}
