/*
 * Logging contract for events flows: starting and finishing a challenge, completing an event,
 * opening the lobby, and lacking gold or tickets. Most calls take the event id and a showdown id
 * string, and rewards are passed as lists of CurrencyAmount.
 */
using System.Collections.Generic;
using Garvotor.Sylania.Events.Core.Domain.Mechanics;

namespace Garvotor.Sylania.Events.Core.Domain
{
    public interface MetricsLogger
    {
        /// <summary>
        /// Takes the challenge's cost as a Currency and an amount, alongside its target score.
        /// </summary>
        void LogStartChallenge(int eventId, string showdownId, GameType challengeMode, int challengeIndex, Currency currency, int currencyAmount, int targetScore);
        void LogEventCompleted(int eventId, string showdownId, List<CurrencyAmount> rewards);
        void LogFinishedChallenge(int eventId, string showdownId, GameType challengeMode, int challengeIndex, List<CurrencyAmount> rewards, bool eventCompleted, int targetScore);
        void LogNavigateToEventLobby(int eventId, string showdownId, bool eventCompleted);
        void LogNotEnoughGold();
        void LogNotEnoughTickets();
    }
}
