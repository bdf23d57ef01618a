using Garvotor.Sylania.Quests.Presentation;
using Garvotor.Sylania.Shared.Core.Service;

namespace Garvotor.Sylania.Integration.Quests
{
    /// <summary>
    /// The quests module's feature switches, read from the app's remote configuration. The A/B
    /// service is taken for the campaigns the quests may join; none names them yet.
    /// </summary>
    public class QuestsFeatureChecker : QuestsFeatureCheckerGateway
    {
        private readonly FeatureChecker featureChecker;

        public QuestsFeatureChecker(FeatureChecker featureChecker, ABTestingService abTestingService)
        {
            this.featureChecker = featureChecker;
        }

        public bool ShouldShowQuests()
        {
            return featureChecker.UseQuestsAsDefault() || featureChecker.IsQuestsInsteadOfMissionEnabled();
        }

        public bool QuestsGiveTickets()
        {
            return featureChecker.IsTicketsWhenCompletingQuestsEnabled();
        }
    }
}
