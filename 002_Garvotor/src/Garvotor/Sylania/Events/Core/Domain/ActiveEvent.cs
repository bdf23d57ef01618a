/*
 * Models one running event: its expiry, rewards, an ordered showdown of challenges, a retry price
 * and a count of free attempts. The current challenge is the first one with status Available, and
 * the last completed challenge is the last one with status Completed. These queries return Maybe,
 * so a finished or empty showdown yields nothing. Pricing compares the current challenge's attempt
 * count with FreeAttempts to choose between charging the retry price or zero.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Garvotor.Sylania.Events.Core.Domain.Mechanics;
using Functional.Maybe;

namespace Garvotor.Sylania.Events.Core.Domain
{
    public class ActiveEvent
    {
        private readonly DateTime expirationDate;

        public ActiveEvent(int eventId, DateTime expirationDate, List<CurrencyAmount> rewards,
            List<ShowdownChallenge> showdown, string showdownId, CurrencyAmount retryPrice, int freeAttempts = 0)
        {
            this.expirationDate = expirationDate;
            FreeAttempts = freeAttempts;
            EventId = eventId;
            Rewards = rewards;
            Showdown = showdown;
            ShowdownId = showdownId;
            RetryPrice = retryPrice;
        }

        public int EventId { get; private set; }
        public List<ShowdownChallenge> Showdown { get; private set; }
        public List<CurrencyAmount> Rewards { get; private set; }
        public string ShowdownId { get; private set; }
        public CurrencyAmount RetryPrice { get; private set; }
        /// <summary>
        /// Set only by the constructor and read only by GetCurrencyAmountToPlay.
        /// </summary>
        private int FreeAttempts { get; set; }

        public int GetRemainingSeconds()
        {
            // Measures against DateTime.UtcNow and rounds to the nearest second. For example, 10.6
            // seconds left gives 11 and 0.4 gives 0. A past expiry gives a negative value.
            return (int) System.Math.Round(expirationDate.Subtract(DateTime.UtcNow).TotalSeconds);
        }

        public bool HasBeenCompleted()
        {
            // Returns true for an empty showdown, since All holds when there is nothing to check.
            return Showdown.All(challenge => challenge.HasBeenCompleted());
        }

        public Maybe<int> GetCurrentChallengeIndex()
        {
            return Showdown
                .FirstMaybe(ByAvailableChallengeStatus())
                .Select(challenge => challenge.Index);
        }

        public Maybe<int> GetLastCompletedChallengeIndex()
        {
            return Showdown
                .LastMaybe(ByCompletedChallengeStatus())
                .Select(challenge => challenge.Index);
        }

        public Maybe<GameType> GetCurrentMechanicType()
        {
            return Showdown
                .FirstMaybe(ByAvailableChallengeStatus())
                .Select(challenge => challenge.GameType);
        }

        public Maybe<GameTypeConfig> GetCurrentMechanicConfig()
        {
            // Uses the challenge's Index value as a list position, which requires each challenge's
            // Index to equal its place in Showdown.
            return GetCurrentChallengeIndex()
                .Select(index => Showdown[index].GameTypeConfig);
        }

        public Maybe<GameType> GetLastCompletedMechanicType()
        {
            return Showdown
                .LastMaybe(ByCompletedChallengeStatus())
                .Select(challenge => challenge.GameType);
        }

        public Maybe<GameTypeConfig> GetLastCompletedMechanicConfig()
        {
            return Showdown
                .LastMaybe(ByCompletedChallengeStatus())
                .Select(challenge => challenge.GameTypeConfig);
        }

        public Maybe<List<CurrencyAmount>> GetLastCompletedChallengeRewards()
        { 
            return Showdown
                .LastMaybe(ByCompletedChallengeStatus())
                .Select(challenge => challenge.Rewards);
        }

        public int GetCompletedChallenges()
        {
            return Showdown.Count(challenge => challenge.HasBeenCompleted());
        }

        public int GetShowdownSize()
        {
            return Showdown.Count;
        }

        public CurrencyAmount GetPriceToPlayCurrentChallenge()
        {
            // With no available challenge, the attempt count is taken as 0.
            int attempts = GetCurrentChallengeIndex()
                .SelectOrElse(index => Showdown[index].Attempts, () => 0);

            return GetCurrencyAmountToPlay(attempts);
        }
        
        public CurrencyAmount GetCurrencyAmountToPlay(int challengeAttempts)
        {
            // For example, with FreeAttempts 2, attempts 0 and 1 cost zero in the retry currency
            // and attempt 2 onward costs RetryPrice. With the default of 0, every attempt costs
            // RetryPrice.
            return challengeAttempts >= FreeAttempts 
                ? RetryPrice 
                : new CurrencyAmount(RetryPrice.Currency, 0);
        }

        private static Func<ShowdownChallenge, bool> ByCompletedChallengeStatus()
        {
            return challenge => challenge.Status == ChallengeStatus.Completed;
        }

        private static Func<ShowdownChallenge, bool> ByAvailableChallengeStatus()
        {
            return challenge => challenge.Status == ChallengeStatus.Available;
        }

        public bool IsPriceToPlayByGold()
        {
            return Currency.Gold.Equals(RetryPrice.Currency);
        }

        public bool IsPriceToPlayByTickets()
        {
            return Currency.Tickets.Equals(RetryPrice.Currency);
        }
        
        public Currency GetCurrencyPriceToPlay()
        {
            return RetryPrice.Currency;
        }
    }
}
