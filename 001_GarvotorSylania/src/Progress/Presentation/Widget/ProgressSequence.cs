/*
 * Expands a move between two progress values into one ProgressStep per point. The steps run from
 * the start point up to the target points, capped at the target stage's maximum, and are computed
 * once in the constructor and returned by Build. A stage change restarts counting at zero and
 * suppresses the first step's level change. Each step replaces from, so level changes compare
 * consecutive points.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Commons.Extensions;
using Garvotor.Sylania.Progress.Core.Domain;

namespace Garvotor.Sylania.Progress.Presentation.Widget
{
    public class ProgressSequence
    {
        public readonly UserProgress to;
        private readonly List<ProgressStep> result;

        /// <summary>
        /// Overwritten by each step in CalculateResult, so after construction it holds the last
        /// step's progress, which carries the target stage.
        /// </summary>
        private UserProgress from;

        public ProgressSequence(UserProgress from, UserProgress to)
        {
            this.from = from;
            this.to = to;
            result = CalculateResult();
        }

        private List<ProgressStep> CalculateResult()
        {
            List<ProgressStep> allChanges = new List<ProgressStep>();
            bool snapshot = true;
            // Both range arguments are evaluated once, before any step, while from is still the
            // starting progress.
            Enumerable.Range(GetPointsFrom(), GetPointsCount()).ForEach(
                points =>
                {
                    var stage = to.GetStage();
                    // The target's stage is read with Value, so to must have a stage.
                    int level = stage.Value.GetLevelFromPoints(points);
                    var current = new ProgressStep
                    {
                        LevelChanged = LevelHasChanged(snapshot, level),
                        StageCompleted = ReachedPointsRequiredForStage(points, stage),
                        Progress = new UserProgress(level, points, stage),
                        Snapshot = snapshot
                    };
                    from = current.Progress;
                    snapshot = false;
                    allChanges.Add(current);
                });
            return allChanges;
        }

        public List<ProgressStep> Build()
        {
            return result;
        }

        private static bool ReachedPointsRequiredForStage(int points, Functional.Maybe.Maybe<Stage> stage)
        {
            int pointsStageMax = stage.Value.MaxPoints();
            return points >= pointsStageMax;
        }

        private int GetPointsFrom()
        {
            return StageHasChanged() ? 0 : from.GetPoints();
        }

        private int GetPointsCount()
        {
            // Example within one stage: from 3, to 10, stage max 8. That gives min(7, 5) + 1 = 6
            // steps, for points 3 to 8. If to is below from, the count is 0 and no steps are
            // built.
            int one = 1;
            int pointsOfPresenter = to.GetPoints() - GetPointsFrom();
            int stageMaxPoints = to.GetStage().Value.MaxPoints();
            int pointsToMaxLevel = Math.Max(0, stageMaxPoints - GetPointsFrom());
            int minPointsToShow = Math.Min(pointsOfPresenter, pointsToMaxLevel);
            return Math.Max(0, minPointsToShow + one);
        }

        private bool LevelHasChanged(bool snapshot, int level)
        {
            // Compared with the previous step's level. On the first step of a new stage, no change
            // is reported.
            bool hasChanged = !level.Equals(from.GetLevel());
            bool stageIsNew = StageHasChanged() && snapshot;
            return hasChanged && !stageIsNew;
        }

        private bool StageHasChanged()
        {
            var fromStage = from.GetStage();
            return !fromStage.Value.StageNumber.Equals(to.GetStage().Value.StageNumber);
        }
    }
}
