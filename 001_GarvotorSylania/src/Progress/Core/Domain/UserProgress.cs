/*
 * An immutable snapshot of the player's level, points within the stage and the stage in progress,
 * if there is one. Equality compares stages by number only.
 */
using Functional.Maybe;

namespace Garvotor.Sylania.Progress.Core.Domain
{
    /// <summary>
    /// The player's level, points within the current stage, and the stage; no stage once all
    /// stages are done.
    /// </summary>
    public class UserProgress
    {
        private readonly int level;
        private readonly int points;
        private readonly Maybe<Stage> stage;

        public UserProgress(int level, int points, Maybe<Stage> stage)
        {
            this.level = level;
            this.points = points;
            this.stage = stage;
        }

        public int GetLevel()
        {
            return level;
        }

        public int GetPoints()
        {
            return points;
        }

        public Maybe<Stage> GetStage()
        {
            return stage;
        }

        public bool IsInProgress()
        {
            return stage.HasValue;
        }

        public override bool Equals(object obj)
        {
            var other = obj as UserProgress;
            return other != null && other.level == level && other.points == points &&
                   StageNumber(other.stage) == StageNumber(stage);
        }

        public override int GetHashCode()
        {
            // Hashes the same three values that Equals compares. For example, level 2, points 5
            // and stage 3 give ((2*397)^5)*397^3 = 799*397^3 = 317200.
            return (level * 397 ^ points) * 397 ^ StageNumber(stage);
        }

        private static int StageNumber(Maybe<Stage> stage)
        {
            // An absent stage counts as number 0, so it equals a stage numbered 0 when level and
            // points match.
            return stage.HasValue ? stage.Value.StageNumber : 0;
        }
    }
}
