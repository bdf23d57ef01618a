/*
 * Holds a stage status, an optional challenge and game, and whether a stage was unlocked. The
 * status itself is private and can only be checked through IsInProgress.
 */
using Functional.Maybe;

namespace Garvotor.Sylania.StreaksMode.Core.Domain
{
    public class StageState
    {
        public readonly Maybe<Challenge> Challenge;
        public readonly Maybe<StreaksModeGame> Game;
        public readonly bool StageUnlocked;
        private readonly StageStatus Status;

        public StageState(StageStatus status, Maybe<Challenge> challenge, Maybe<StreaksModeGame> game, bool stageUnlocked)
        {
            Status = status;
            Challenge = challenge;
            Game = game;
            StageUnlocked = stageUnlocked;
        }
        
        public bool IsInProgress => Status == StageStatus.InProgress;
    }
}
