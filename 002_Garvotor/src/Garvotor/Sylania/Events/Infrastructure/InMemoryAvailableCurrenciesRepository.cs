using System.Collections.Generic;
using Garvotor.Sylania.Events.Core.Domain;

namespace Garvotor.Sylania.Events.Infrastructure
{
    /// <summary>
    /// The server's currency names (the keys of Currency's MetricsName) that prices and rewards may use.
    /// </summary>
    public class InMemoryAvailableCurrenciesRepository : AvailableCurrenciesRepository
    {
        public Dictionary<string, Currency> GetAvailableRetryPrices()
        {
            return new Dictionary<string, Currency> { { "gold", Currency.Gold }, { "ticket", Currency.Tickets } };
        }

        public Dictionary<string, Currency> GetAvailableChallengeRewards()
        {
            return new Dictionary<string, Currency> { { "crowns", Currency.Crowns } };
        }

        public Dictionary<string, Currency> GetAvailableEventsRewards()
        {
            return new Dictionary<string, Currency> { { "gold", Currency.Gold } };
        }
    }
}
