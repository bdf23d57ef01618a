/*
 * Immutable result of a game: a win flag plus an optional end reason and end time. GameSummary
 * treats a present end reason as the game being finished.
 */
using Functional.Maybe;
using System;

namespace Garvotor.Sylania.ClassicMode.Core.Actions.Messages
{
    public class GameOutcome
    {
        public GameOutcome(bool win, Maybe<EndReason> endReason, Maybe<DateTime> gameEnded)
        {
            Win = win;
            EndReason = endReason;
            GameEnded = gameEnded;
        }

        public bool Win { get; private set; }
        public Maybe<EndReason> EndReason { get; private set; }
        public Maybe<DateTime> GameEnded { get; private set; }
    }
}
