/*
 * Immutable snapshot of a streaks challenge: current stage index, completion flag, remaining time
 * and stage list. It can only be built through the two factory methods.
 */
using System.Collections.Generic;
using Functional.Maybe;

namespace Garvotor.Sylania.StreaksMode.Core.Domain
{
    public class Challenge
    {
        /// <summary>
        /// A completed challenge reports this index as its current stage, so CurrentStageReward
        /// needs at least four stages on it.
        /// </summary>
        private const int LastStage = 3;
        public readonly int CurrentStage;
        public readonly bool Completed;
        public readonly int RemainingTime;
        public readonly List<Stage> Stages;

        private Challenge(int currentStage, bool completed, int remainingTime, List<Stage> stages)
        {
            CurrentStage = currentStage;
            Completed = completed;
            RemainingTime = remainingTime;
            Stages = stages;
        }

        public static Challenge CompletedChallenge(int remainingTime, List<Stage> stages)
        {
            return new Challenge(LastStage, true, remainingTime, stages);
        }

        public static Challenge InProgressChallenge(int currentStage, int remainingTime, List<Stage> stages)
        {
            return new Challenge(currentStage, false, remainingTime, stages);
        }

        public int CurrentStageReward => GetRewardForStage(CurrentStage);

        public int GetRewardForStage(int stageIndex)
        {
            // Stage indexes start at zero; an index outside the list throws
            // ArgumentOutOfRangeException.
            return Stages[stageIndex].Reward;
        }
    }
}
