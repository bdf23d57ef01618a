/*
 * Repository contract returning three maps from string keys to Currency values, one each for retry
 * prices, challenge rewards and events rewards.
 */
using System.Collections.Generic;
using Garvotor.Sylania.Events.Core.Domain;

namespace Garvotor.Sylania.Events.Core.Domain
{
    public interface AvailableCurrenciesRepository {
        Dictionary<string, Currency> GetAvailableRetryPrices();
        Dictionary<string, Currency> GetAvailableChallengeRewards();
        Dictionary<string, Currency> GetAvailableEventsRewards();
    }
}
