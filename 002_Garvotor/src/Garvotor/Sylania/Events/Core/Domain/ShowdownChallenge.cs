/*
 * Holds one challenge's state as its creator gives it. Nothing here changes after construction,
 * and HasBeenCompleted is true only for the Completed status and false for every other.
 */
using System.Collections.Generic;
using Garvotor.Sylania.Events.Core.Domain.Mechanics;

namespace Garvotor.Sylania.Events.Core.Domain
{
    /// <summary>
    /// One challenge of an event's showdown: its status, rewards, mechanic and the player's attempts.
    /// </summary>
    public class ShowdownChallenge
    {
        public ShowdownChallenge(ChallengeStatus status, List<CurrencyAmount> rewards, GameType gameType,
            GameTypeConfig gameTypeConfig, int index, int attempts)
        {
            Status = status;
            // The caller's list is stored as it is, so later changes to that list show through
            // Rewards.
            Rewards = rewards;
            GameType = gameType;
            // Nothing here checks that GameTypeConfig belongs to GameType's mechanic.
            GameTypeConfig = gameTypeConfig;
            Index = index;
            Attempts = attempts;
        }

        public ChallengeStatus Status { get; private set; }
        public List<CurrencyAmount> Rewards { get; private set; }
        public GameType GameType { get; private set; }
        public GameTypeConfig GameTypeConfig { get; private set; }
        public int Index { get; private set; }
        public int Attempts { get; private set; }

        public bool HasBeenCompleted()
        {
            return Status == ChallengeStatus.Completed;
        }
    }
}
