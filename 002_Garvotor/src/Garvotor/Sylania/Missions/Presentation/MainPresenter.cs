/*
 * Drives the mission screen: Present builds one task presenter per mission task, scrolls the view
 * to the current task, picks the header state and, while time remains, runs a one-second
 * countdown. That countdown's subscription lives in the shared Disposer until Dispose. Each task
 * presenter gets ClaimTaskReward as its claim callback. That call records the claim, reloads
 * mission progress and waits for the task's reward animation to finish. It then goes back, moves
 * to the win screen or refreshes the existing presenters in place. Present must run before
 * ClaimTaskReward, because the claim uses the missionId that Present stores.
 */
using Garvotor.Sylania.Loader.UnityDelivery;
using Garvotor.Sylania.Missions.Core.Actions;
using Garvotor.Sylania.Missions.Presentation.Navigation;
using Garvotor.Sylania.Missions.Shared;
using Garvotor.Sylania.Missions.UnityDelivery.Views;
using Garvotor.Sylania.Shared.UnityDelivery;
using Garvotor.Translation;
using Garvotor.Utilities.Rx;
using System;
using System.Collections.Generic;
using System.Linq;
using UniRx;
using Garvotor.Sylania.Missions.Core;
using Garvotor.Sylania.Shared.Core;
using Functional.Maybe;

namespace Garvotor.Sylania.Missions.Presentation
{
    public class MainPresenter 
    {
        private readonly Disposer subscriptions = new Disposer();
        private readonly MainView view;
        private readonly MainNavigator navigator;
        private readonly LoaderView loader;
        private readonly SoundPlayer soundPlayer;
        private readonly ClaimReward claimReward;
        private readonly RetrieveMission retrieveMissions;
        private readonly DefaultTaskPresenterFactory defaultTaskPresenterFactory;
        private readonly TaskWithTargetPresenterFactory taskWithTargetPresenterFactory;
        private readonly MissionsFeatureCheckerGateway featureChecker;
        private readonly Translator translator;
        /// <summary>
        /// One presenter per task, in the same order as the task list; RefreshTasks and
        /// CollectCurrentReward index into it by task position.
        /// </summary>
        private readonly List<TaskPresenter> taskPresenters;
        
        private readonly Func<TaskPresenter> GetTaskPresenter;

        /// <summary>
        /// Set by Present and read by ClaimTaskReward and OnClaimSuccess; progress that arrives for
        /// any other mission id is ignored.
        /// </summary>
        private long missionId;

        protected MainPresenter()
        {
        }
        
        public MainPresenter(
            MainView view,
            MainNavigator navigator,
            LoaderView loader,
            SoundPlayer soundPlayer,
            ClaimReward claimReward,
            RetrieveMission retrieveMissions,
            DefaultTaskPresenterFactory defaultTaskPresenterFactory,
            TaskWithTargetPresenterFactory taskWithTargetPresenterFactory,
            MissionsFeatureCheckerGateway featureChecker)
        {
            this.view = view;
            this.navigator = navigator;
            this.loader = loader;
            this.soundPlayer = soundPlayer;
            this.claimReward = claimReward;
            this.retrieveMissions = retrieveMissions;
            this.defaultTaskPresenterFactory = defaultTaskPresenterFactory;
            this.taskWithTargetPresenterFactory = taskWithTargetPresenterFactory;
            this.featureChecker = featureChecker;
            taskPresenters = new List<TaskPresenter>();
            
            // Back presses from the view go straight to the navigator for the presenter's whole
            // lifetime.
            view.OnBackAction += GoBack;
        }

        private MainView GetView()
        {
            return view;
        }

        public virtual void Present(long missionId, long secondsToFinish, List<MissionTask> tasks)
        {
            this.missionId = missionId;
            var timedUp = secondsToFinish <= 0;
            // Counts tasks still Blocked or InProgress; the mission counts as completed only when
            // this is zero, so Collectable and Finished tasks do not hold it open.
            var completedCount = tasks.Count(task => task.Status == TaskStatus.Blocked || task.Status == TaskStatus.InProgress);
            var missionCompleted = completedCount == 0;
            
            // Runs before CreateTasks so that a repeated Present call does not keep presenters or
            // task views from the previous call.
            Reset();
            CreateTasks(tasks, timedUp);
            GoToCurrentTask(tasks);
            var headerState = GetHeaderState(timedUp, missionCompleted);
            GetView().Show(headerState);
            
            if (headerState == HeaderState.Timer)
                StartTimer(secondsToFinish);
        }

        public virtual void PresentAndClaimReward(long missionId, long secondsToFinish, List<MissionTask> tasks)
        {
            Present(missionId, secondsToFinish, tasks);
            // Present builds the task views synchronously; the reward animation is deferred to the
            // next frame and targets the first Collectable task.
            Observable.NextFrame().Subscribe(_ => CollectCurrentReward(tasks));
        }

        private void CollectCurrentReward(List<MissionTask> tasks)
        {
            var currentTask = tasks.FindIndex(task => task.Status == TaskStatus.Collectable);
            taskPresenters[currentTask].AnimateReward();
        }

        private void GoToCurrentTask(ICollection<MissionTask> tasks)
        {
            // Counts back from the end by the number of Blocked tasks: with 5 tasks of which 2 are
            // Blocked it scrolls to 3 of 5, which is the current task when blocked tasks come last
            // in the list.
            var numberOfTasksBlocked = tasks.Count(task => task.Status == TaskStatus.Blocked);
            var currentTask = tasks.Count - Convert.ToInt32(numberOfTasksBlocked);
            GetView().ScrollToTask(currentTask, tasks.Count);
        }

        private void StartTimer(long secondsToFinish)
        {
            var mainView = GetView();
            var timer = Timer(secondsToFinish)
                .Subscribe(mainView.SetTime, () =>
                {
                    mainView.SetHeader(HeaderState.TimedUp);
                });
            subscriptions.Add(timer);
        }

        private HeaderState GetHeaderState(bool timedUp, bool missionCompleted)
        {
            // Completion wins over time-up: a completed mission with secondsToFinish 0 shows
            // MissionComplete; otherwise Timer, unless time is up.
            var state = HeaderState.Timer;
            if (missionCompleted)
                state = HeaderState.MissionComplete;
            else if (timedUp)
                state = HeaderState.TimedUp;
            return state;
        }

        private void Reset()
        {
            taskPresenters.Clear();
            GetView().Reset();
        }

        private void CreateTasks(List<MissionTask> tasks, bool timedUp)
        {
            // The feature check runs once per CreateTasks, so all presenters built by one Present
            // call are of the same kind.
            var taskPresenterCreationMethod = GetTaskPresenterCreationMethod();
            tasks.ForEach(task =>
            {
                var taskPresenter = taskPresenterCreationMethod();
                taskPresenters.Add(taskPresenter);
                // The ordinal is taskPresenters.Count after the Add, so it is 1-based: the first
                // task gets 1 of tasks.Count, which lets the task presenter detect the last task.
                taskPresenter.Present(task, taskPresenters.Count, tasks.Count, timedUp);
            });
        }

        private Func<TaskPresenter> GetTaskPresenterCreationMethod()
        {
            if (featureChecker.ShouldUseMissionsNewFlow())
            {
                return () => taskWithTargetPresenterFactory.Create(
                    GetView().CreateTaskWithTargetView(), ClaimTaskReward);
            }

            return () => defaultTaskPresenterFactory.Create(
                GetView().CreateCrownsTaskView(), ClaimTaskReward);
        }

        public void Dispose()
        {
            subscriptions.Dispose();
        }

        private IObservable<string> Timer(long seconds)
        {
            // The captured seconds is decremented before each emission; StartWith makes the first
            // emission immediate, then one follows per second. With seconds 3 it emits the
            // formatted 2 at once and 1 a second later, then reaches 0 and completes, which
            // switches the header to TimedUp.
            return Observable.Repeat(Observable.Timer(TimeSpan.FromSeconds(1)))
                .StartWith(0)
                .Do(_ => seconds--)
                .Select(_ => seconds)
                .TakeWhile(remainingTime => remainingTime > 0)
                .Select(StringTimeFormatter.Format);
        }

        public void GoBack()
        {
            navigator.OnGoBack();
        }
        
        public void ClaimTaskReward(int reward, int taskOrdinal, bool isLastTask, IObservable<Unit> animationFinish)
        {
            soundPlayer.Play(GetView().CollectSound);

            // Claims the reward, then loads mission progress; Zip pairs that result with the
            // task's animation-finished signal, so OnClaimSuccess runs only once both have
            // arrived. The loader starts when the animation finishes and ends through Finally on
            // completion or error.
            claimReward.Execute(missionId, reward, taskOrdinal, isLastTask)
                .SelectMany(_ => retrieveMissions.Execute())
                .Zip(animationFinish.Do(_ => loader.Begin()), (mission, _) => mission)
                .Finally(loader.End)
                .Subscribe(OnClaimSuccess);
        }

        private void OnClaimSuccess(Maybe<MissionProgress> missionProgress)
        {
            // Absent progress goes to PresentWin, and progress for another mission is ignored.
            // Timed-up progress goes back; otherwise the view scrolls and refreshes.
            missionProgress.Do(mission =>
                {
                    if (mission.Id != missionId) return;
                    if (mission.IsTimedUp())
                        GoBack();
                    else
                    {
                        GoToCurrentTask(mission.Tasks);
                        RefreshTasks(mission.Tasks);
                    }
                })
                .DoWhenAbsent(PresentWin);
        }

        private void PresentWin()
        {
            navigator.OnWin();
        }

        private void RefreshTasks(List<MissionTask> missionTasks)
        {
            // Pairs presenters and tasks by index, so the new task list must be in the same order
            // and at least as long as the presenter list.
            for (var count = 0; count < taskPresenters.Count; count++)
            {
                taskPresenters[count].Refresh(missionTasks[count]);
            }
        }
    }
}
