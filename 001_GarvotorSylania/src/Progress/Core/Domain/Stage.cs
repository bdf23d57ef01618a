using System.Collections.Generic;
using System.Linq;

namespace Garvotor.Sylania.Progress.Core.Domain
{
    /// <summary>
    /// One stage of the progress: its number and the points needed, within the stage, for each of
    /// its levels.
    /// </summary>
    public class Stage
    {
        public readonly int StageNumber;
        private readonly SortedDictionary<int, int> pointsNeededPerLevel;

        public Stage(int stageNumber, IDictionary<int, int> pointsNeededPerLevel)
        {
            StageNumber = stageNumber;
            this.pointsNeededPerLevel = new SortedDictionary<int, int>(pointsNeededPerLevel);
        }

        public int MaxPoints()
        {
            return pointsNeededPerLevel.Values.Max();
        }

        /// <summary>
        /// A level past the stage's last one needs the points that complete the stage.
        /// </summary>
        public int GetPointsNeededForLevel(int level)
        {
            int points;
            return pointsNeededPerLevel.TryGetValue(level, out points) ? points : MaxPoints();
        }

        public int GetLevelFromPoints(int points)
        {
            return pointsNeededPerLevel.Where(level => level.Value <= points)
                .Select(level => level.Key)
                .DefaultIfEmpty(pointsNeededPerLevel.Keys.First())
                .Max();
        }
    }
}
