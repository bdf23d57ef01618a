/*
 * Drives ProgressWidgetPresenter through a recording fake view, a gateway that returns queued
 * progress readings, and stubs for metrics, app settings and inventory. Each Widget.Update raises
 * OnUpdateRequested, then runs FrameLoop for two seconds so the presenter's animations and
 * requests finish. The test then asserts what the fake recorded: bar texts, counts of enabled
 * characters, level-up metrics and update results. The second test also builds a real
 * congratulations modal under a canvas and clicks its close button, which triggers AdvanceStage
 * and the navigator's unlock call.
 */
using System;
using System.Collections.Generic;
using Functional.Maybe;
using Garvotor.Sylania.AppSettings.Core.Domain;
using Garvotor.Sylania.AppSettings.Core.Domain.Services;
using Garvotor.Sylania.Home.Presentation.Navigation;
using Garvotor.Sylania.Inventory.Core.Domain;
using Garvotor.Sylania.Progress;
using Garvotor.Sylania.Progress.Core.Actions;
using Garvotor.Sylania.Progress.Core.Domain;
using Garvotor.Sylania.Loader.UnityDelivery;
using Garvotor.Sylania.Progress.Presentation.Widget;
using Garvotor.Sylania.Progress.UnityDelivery.Modals;
using Garvotor.Sylania.Shared.Infrastructure;
using Garvotor.Sylania.Shared.UnityDelivery;
using Garvotor.Sylania.Tutorial.Presentation.Events;
using Garvotor.Sylania.Utils;
using UniRx;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests.Progress
{
    /// <summary>
    /// The home progress widget: each update plays, from the progress shown last, the points won and the characters
    /// reached.
    /// </summary>
    public class ProgressWidgetTests
    {
        /// <summary>
        /// Stage 1 has levels 1, 2 and 3, starting at 0, 3 and 6 points.
        /// </summary>
        private static readonly Maybe<Stage> Stage1 =
            new Stage(1, new Dictionary<int, int> { { 1, 0 }, { 2, 3 }, { 3, 6 } }).ToMaybe();

        [Fact]
        public void AnUpdatePlaysThePointsWonSinceTheLastOneAndLevelsUp()
        {
            FrameLoop.Reset();
            // The first update reads level 1 with 1 point; the second reads level 2 with 4 points.
            var server = new Progresses(new UserProgress(1, 1, Stage1), new UserProgress(2, 4, Stage1));
            var view = new Widget();
            var metrics = new LevelUps();
            var service = new ProgressPresenterService(new LocalProgressRepository());
            new ProgressWidgetPresenter(view, null, null, service, null,
                new RetrieveUserProgressWithCache(server, service, new Subject<Exception>()), null, null, metrics,
                new Rewards(), new Crowns(), new ShowTutorialEventPublisher(), null, new ShowHomeProgressAnimation(), null,
                Scheduler.DefaultSchedulers.TimeBasedOperations);

            var results = new List<Result>();
            view.Update(results);
            view.Update(results);

            // The first update shows 1/3. The second update starts from the last shown value, 1/3,
            // and plays 2/3. Crossing 3 points moves it into level 2, whose bar runs to 6, so it
            // shows 3/6 and then 4/6.
            Assert.Equal(new[] { "1/3", "1/3", "2/3", "3/6", "4/6" }, view.Bar);
            // One count is recorded at the start of each update and one more at the level-up: 1, 1
            // and then 2.
            Assert.Equal(new[] { 1, 1, 2 }, view.Enabled);
            Assert.Equal(new[] { 2 }, metrics.Levels);
            // At 4 points the stage is not finished, so neither update unlocks it.
            Assert.All(results, result => Assert.Equal(Status.STAGE_NOT_UNLOCKED, result.Status));
            Assert.Equal(2, results.Count);
        }

        /// <summary>
        /// Points that complete the stage: the congratulations modal stays until the player closes it, then the next
        /// stage is asked of the server and the collections screen opens on it, unlocking.
        /// </summary>
        [Fact]
        public void CompletingTheStageCongratulatesThenAdvancesAndOpensTheUnlockedCollection()
        {
            FrameLoop.Reset();
            var canvas = new GameObject("Canvas", typeof(Canvas)).transform;
            // The progress AdvanceStage returns: level 4 with 0 points on stage 2, whose levels
            // start at 0 and 3.
            var stage2 = new UserProgress(4, 0, new Stage(2, new Dictionary<int, int> { { 4, 0 }, { 5, 3 } }).ToMaybe());
            // The second reading, level 3 with 6 points, reaches Stage1's last threshold.
            var server = new Progresses(new UserProgress(1, 1, Stage1), new UserProgress(3, 6, Stage1)) { Advanced = stage2 };
            var view = new Widget();
            var service = new ProgressPresenterService(new LocalProgressRepository());
            var home = new Home();
            // Instantiates the prefab under the canvas, so the modal can be found below through
            // GetComponentInChildren.
            var congratulations = new LazyInit<ProgressCongratulationsModal>(prefab => UnityEngine.Object.Instantiate(prefab, canvas));
            new ProgressWidgetPresenter(view, null, congratulations, service, new AdvanceStage(server, service, new Subject<Exception>()),
                new RetrieveUserProgressWithCache(server, service, new Subject<Exception>()), null, null, new LevelUps(),
                new Rewards(), new Crowns(), new ShowTutorialEventPublisher(), home, new ShowHomeProgressAnimation(),
                UnityEngine.Object.Instantiate(Resources.Load<ForegroundSpinnerLoaderView>("ForegroundSpinnerLoaderView"), canvas),
                Scheduler.DefaultSchedulers.TimeBasedOperations);
            var results = new List<Result>();
            view.Update(results);
            view.Update(results);

            var modal = canvas.GetComponentInChildren<ProgressCongratulationsModal>(true);
            Assert.True(modal.gameObject.activeSelf);
            // Nothing is unlocked while the modal is still open; advancing waits for the close.
            Assert.Empty(home.Unlocked);

            // Simulates the player's close; one second of frames lets the advance request and the
            // navigation run.
            modal.transform.Find("closeButton").GetComponent<Button>().onClick.Invoke();
            FrameLoop.RunSeconds(1);

            Assert.False(modal.gameObject.activeSelf);
            Assert.Equal(new[] { stage2 }, home.Unlocked);
            // results[1] belongs to the second update, which now reports the stage as unlocked.
            Assert.Equal(Status.STAGE_UNLOCKED, results[1].Status);
        }

        private class Home : HomeNavigator
        {
            public readonly List<UserProgress> Unlocked = new List<UserProgress>();

            public override void OnNewCollectionUnlocked(UserProgress userProgress) => Unlocked.Add(userProgress);
        }

        /// <summary>
        /// Each RetrieveProgress call dequeues the next reading, so a third call would throw
        /// InvalidOperationException from the empty Queue.
        /// </summary>
        private class Progresses : ProgressGateway
        {
            private readonly Queue<UserProgress> progresses;

            public Progresses(params UserProgress[] progresses)
            {
                this.progresses = new Queue<UserProgress>(progresses);
            }

            public UniRx.IObservable<UserProgress> RetrieveProgress() => Observable.Return(progresses.Dequeue());
            public UserProgress Advanced;

            public UniRx.IObservable<UserProgress> AdvanceStage() =>
                Advanced == null ? Observable.Empty<UserProgress>() : Observable.Return(Advanced);
            public List<StageConfig> RetrieveStages() => new List<StageConfig>();
        }

        private class Widget : ProgressWidgetView
        {
            public readonly List<string> Bar = new List<string>();
            public readonly List<int> Enabled = new List<int>();
            /// <summary>
            /// Set on each Update, so FinishUpdate appends to the list the test passed in.
            /// </summary>
            private List<Result> results;

            public event Action<Subscription<Unit>> OnUpdateRequested = _ => { };
            public event Action<int, bool, bool> OnButtonSelected = (_, __, ___) => { };
            public event Action OnMainCharacterClick = () => { };
            public event Action OnHide = () => { };

            public void Update(List<Result> results)
            {
                this.results = results;
                // A subscription over a single Unit, which starts one update cycle in the
                // presenter.
                OnUpdateRequested(new Subscription<Unit>(Observable.ReturnUnit()));
                FrameLoop.RunSeconds(2);
            }

            public void FinishUpdate(Result result) => results.Add(result);
            public void ShowInProgress() { }
            public void ShowFinished() { }
            public void EnableCharacters(int charactersEnabled) => Enabled.Add(charactersEnabled);
            public void SetMainCharacter(int stageNumber, int level, int levelIndex, bool enable, bool skipAnimation) { }
            public void SetStage(int stageNumber, int firstLevel) { }
            public void SelectButton(int buttonIndex, bool skipCharacterAnimation = false) { }
            public UniRx.IObservable<Unit> AnimateCrown() => Observable.ReturnUnit();

            /// <summary>
            /// Records "actual/max" for every bar change, animated or not, and completes at once.
            /// </summary>
            public UniRx.IObservable<Unit> SetBarProgress(int actual, int max, bool animated)
            {
                Bar.Add(actual + "/" + max);
                return Observable.ReturnUnit();
            }

            public void UpdatePlayerLevel(int currentLevel) { }
            public void ShowLoading() { }
            public void Open() { }
            public void ShowIdle() { }
        }

        private class LevelUps : Metrics
        {
            public readonly List<int> Levels = new List<int>();

            /// <summary>
            /// Records only the level reached; the stage number and reward are ignored.
            /// </summary>
            public override void ProgressLevelUp(int currentLevel, int stageNumber, int reward) => Levels.Add(currentLevel);
            public override void ProgressBalance(int currentLevel, int crowns) { }
            public override void UnlockCollectionProgress(int stageNumber) { }
        }

        private class Rewards : AppSettingsService
        {
            /// <summary>
            /// Settings with empty level rewards and no stage configs; the other sections are null.
            /// </summary>
            public override AppSettings Get() => new AppSettings(null, null, null, null, null,
                new UserProgressConfig(new LevelRewardsConfig(new List<LevelConfig>()), new List<StageConfig>()), null, null, null);
        }

        private class Crowns : InventoryService
        {
            /// <summary>
            /// Reports zero of every currency.
            /// </summary>
            public override int Get(Currency currency) => 0;
        }
    }
}
