/*
 * Answers the events module's two switches from the app's feature checker.
 */
using Garvotor.Sylania.Events.Shared;
using Garvotor.Sylania.Shared.Core.Service;

namespace Garvotor.Sylania.Integration.Events
{
    /// <summary>
    /// The events' switches, read from the app's feature checker.
    /// </summary>
    public class EventsFeatureCheckerAdapter : EventsFeatureCheckerGateway
    {
        private readonly FeatureChecker featureChecker;

        public EventsFeatureCheckerAdapter(FeatureChecker featureChecker)
        {
            this.featureChecker = featureChecker;
        }

        /// <summary>
        /// Pay-to-retry is read from the checker's pay-to-play flag; the names differ, but the
        /// value passes through unchanged.
        /// </summary>
        public bool IsPayToRetryEnabled()
        {
            return featureChecker.IsEventsPayToPlayEnabled();
        }

        /// <summary>
        /// Whether events use tickets, as the checker reports it.
        /// </summary>
        public bool IsTicketEnabled()
        {
            return featureChecker.IsEventTicketsEnabled();
        }
    }
}
