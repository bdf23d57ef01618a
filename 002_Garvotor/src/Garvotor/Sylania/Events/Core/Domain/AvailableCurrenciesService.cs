/*
 * Exposes the currencies offered for retry prices, challenge rewards and event rewards, each as a
 * string-keyed dictionary read from a repository. Only the retry prices are filtered: when the
 * ticket feature is disabled, entries whose currency is Tickets are removed.
 */
using System.Collections.Generic;
using System.Linq;
using Garvotor.Sylania.Events.Shared;

namespace Garvotor.Sylania.Events.Core.Domain
{
    public class AvailableCurrenciesService
    {
        private readonly AvailableCurrenciesRepository availableCurrenciesRepository;
        private readonly EventsFeatureCheckerGateway featureChecker;

        public AvailableCurrenciesService(AvailableCurrenciesRepository availableCurrenciesRepository, EventsFeatureCheckerGateway featureChecker)
        {
            this.availableCurrenciesRepository = availableCurrenciesRepository;
            this.featureChecker = featureChecker;
        }

        public Dictionary<string, Currency> GetAvailableRetryPrices()
        {
            if (IsTicketDisabled())
            {
                // Builds a new dictionary from the filtered pairs, so the repository's own
                // dictionary is left unmodified. Keys stay unique because they all come from one
                // dictionary.
                return availableCurrenciesRepository
                    .GetAvailableRetryPrices()
                    .Where(CurrencyIsNotTicket())
                    .ToDictionary(i => i.Key, i => i.Value);
            }

            // When tickets are enabled, the repository's dictionary itself is returned.
            return availableCurrenciesRepository.GetAvailableRetryPrices();
        }

        public Dictionary<string, Currency> GetAvailableChallengeRewards()
        {
            return availableCurrenciesRepository.GetAvailableChallengeRewards();
        }
        
        public Dictionary<string, Currency> GetAvailableEventsRewards()
        {
            return availableCurrenciesRepository.GetAvailableEventsRewards();
        }

        private static System.Func<KeyValuePair<string, Currency>, bool> CurrencyIsNotTicket()
        {
            return pair => pair.Value != Currency.Tickets;
        }

        private bool IsTicketDisabled()
        {
            return !featureChecker.IsTicketEnabled();
        }
    }
}
