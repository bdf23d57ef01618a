/*
 * Shows how many points the user has earned within the current level toward the next level,
 * fetching progress through the injected actions and hiding the counter when progress is not in
 * progress. Two cached values drive it: currentProgress is what the view shows, and
 * updatedProgress is the latest fetch. Synchronize fetches into updatedProgress and reports
 * whether it differs from currentProgress. Update then moves the counter to that newer value and
 * makes it current. Present replays the cache unless forced or empty.
 */
using System;
using Garvotor.Sylania.Progress.Core.Actions;
using Garvotor.Sylania.Progress.Core.Domain;
using Functional.Maybe;
using UniRx;

namespace Garvotor.Sylania.ClassicMode.Presentation.Widget.CrownsCounter
{
    public class UnlimitedCrownsCounterPresenter : CrownsCounterPresenter
    {
        private readonly CrownsCounterView view;
        private readonly Func<IObservable<UserProgress>> retrieveUserProgress;
        private readonly Func<UserProgress, int> retrieveNextLevel;

        /// <summary>
        /// Both stay Nothing until the first fetch, which keeps ProgressAdvanced false until then.
        /// </summary>
        private Maybe<UserProgress> currentProgress;
        private Maybe<UserProgress> updatedProgress;

        protected UnlimitedCrownsCounterPresenter()
        {
        }

        public UnlimitedCrownsCounterPresenter(
            CrownsCounterView view,
            RetrieveUserProgress retrieveUserProgress, 
            RetrieveNextLevel retrieveNextLevel
        )
        {
            this.view = view;
            this.retrieveUserProgress = retrieveUserProgress.Execute;
            this.retrieveNextLevel = retrieveNextLevel.Execute;
            currentProgress = updatedProgress = Maybe<UserProgress>.Nothing;
        }

        public IObservable<Unit> Present(bool forceUpdate = false)
        {
            return GetCurrentProgress(forceUpdate)
                .SelectMany(progress => progress.IsInProgress() ? ShowCounter(progress) : view.HideCounter());
        }

        public IObservable<Unit> Hide()
        {
            return view.HideCounter();
        }

        public IObservable<Unit> Update()
        {
            // Without a cached and a differing newer progress, Update emits a single Unit and
            // leaves the view untouched.
            return ProgressAdvanced() ? UpdateCounter() : Observable.ReturnUnit();
        }

        public IObservable<bool> Synchronize()
        {
            return retrieveUserProgress()
                .Do(progress => updatedProgress = progress.ToMaybe())
                .Select(_ => ProgressAdvanced());
        }


        private IObservable<Unit> ShowCounter(UserProgress progress)
        {
            Maybe<ProgressData> maybeData = CreateProgressData(progress);

            return maybeData
                .Select(pd => view.Show(pd.actual, pd.max, pd.nextLevel))
                .OrElse(() => view.HideCounter());
        }

        private IObservable<Unit> UpdateCounter()
        {
            // Promoting before building the data makes later ProgressAdvanced calls return false
            // until another Synchronize brings a different value. Value is read safely because
            // Update only gets here after checking HasValue.
            currentProgress = updatedProgress;

            UserProgress progress = updatedProgress.Value;
            Maybe<ProgressData> maybeData = CreateProgressData(progress);

            return maybeData
                .Select(pd => view.UpdateCounter(pd.actual, pd.max, pd.nextLevel))
                .OrElse(() => view.HideCounter());
        }

        private Maybe<ProgressData> CreateProgressData(UserProgress progress)
        {
            if (!progress.IsInProgress())
            {
                return Maybe<ProgressData>.Nothing;
            }
            
            // All three values are offsets from the current level's threshold. For example, if the
            // current level needs 100 points, the next needs 250 and the user has 160, the counter
            // shows 60 of 150.
            int currentLevel = progress.GetStage().Value.GetPointsNeededForLevel(progress.GetLevel());
            int nextLevel = retrieveNextLevel(progress);
            int maxPoints = progress.GetStage().Value.GetPointsNeededForLevel(nextLevel);
            int actualMaxPoints = maxPoints - currentLevel;
            int actualPoints = progress.GetPoints() - currentLevel;

            return new ProgressData(actualPoints, actualMaxPoints, nextLevel).ToMaybe();
        }

        private IObservable<UserProgress> GetCurrentProgress(bool forceUpdate)
        {
            return forceUpdate
                ? Fetch()
                : currentProgress.SelectOrElse(Observable.Return, Fetch);
        }
        
        private IObservable<UserProgress> Fetch()
        {
            // The counter is hidden while loading. Both caches are then set to the fetched value,
            // so nothing counts as advanced right after a fetch.
            view.HideCounter();
            return retrieveUserProgress()
                .Do(progress => currentProgress = updatedProgress = progress.ToMaybe());
        }

        private bool ProgressAdvanced()
        {
            return currentProgress.HasValue && updatedProgress.HasValue && !currentProgress.Equals(updatedProgress);
        }
    }

    /// <summary>
    /// Holds points relative to the current level's threshold plus the target level number, as
    /// handed to the view.
    /// </summary>
    internal class ProgressData
    {
        public readonly int actual;
        public readonly int max;
        public readonly int nextLevel;

        public ProgressData(int actual, int max, int nextLevel)
        {
            this.actual = actual;
            this.max = max;
            this.nextLevel = nextLevel;
        }
    }
}
