/*
 * Drives the mission screen. It fills the view with one task presenter per task, picks a header
 * state and may run a countdown. When a task presenter reports a reward claim, the presenter calls
 * the server, refetches progress and waits for the reward animation, with the loader shown in
 * between. The result then refreshes tasks in place, goes back when the mission has timed up, or
 * shows the win modal when no mission remains. Present stores the mission id that claims read.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Garvotor.Sylania.Loader.UnityDelivery;
using Garvotor.Sylania.Missions.Core;
using Garvotor.Sylania.Missions.Core.Actions;
using Garvotor.Sylania.Missions.Infrastructure;
using Garvotor.Sylania.Missions.UnityDelivery.Modals;
using Garvotor.Sylania.Missions.UnityDelivery.Views;
using Garvotor.Sylania.Shared.UnityDelivery.Navigation;
using Functional.Maybe;
using UniRx;
using Garvotor.Utilities.Rx;
using Garvotor.Sylania.Missions.Presentation.Navigation;
using Garvotor.Sylania.Shared.Core;
using Garvotor.Sylania.Shared.Presentation;
using Garvotor.Sylania.Shared.UnityDelivery;
using Garvotor.Translation;
using Newtonsoft.Json.Utilities;

namespace Garvotor.Sylania.Missions.Presentation
{
    public class MainPresenter : Hideable
    {
        readonly Disposer subscriptions = new Disposer();

        private readonly LazyInit<MainView> view;
        private readonly MainNavigator navigator;
        private readonly LazyInit<MissionWinModal> missionWinModal;
        private readonly LoaderView loader;
        private readonly SoundPlayer soundPlayer;
        private readonly ClaimReward claimReward;
        private readonly RetrieveMissions retrieveMissions;
        private readonly TaskPresenterFactory taskPresenterFactory;
        private readonly Translator translator;

        /// <summary>
        /// Kept in the same order as the tasks given to Present. An index here therefore matches a
        /// task index in later lists, which CollectCurrentReward and RefreshTasks rely on.
        /// </summary>
        private readonly List<TaskPresenter> taskPresenters;

        private long missionId;
        
        protected MainPresenter()
        {
        }

        public MainPresenter(LazyInit<MainView> view, MainNavigator navigator, LazyInit<MissionWinModal> missionWinModal,
            LoaderView loader, SoundPlayer soundPlayer, ClaimReward claimReward, RetrieveMissions retrieveMissions,
            TaskPresenterFactory taskPresenterFactory)
        {
            this.view = view;
            this.navigator = navigator;
            this.missionWinModal = missionWinModal;
            this.loader = loader;
            this.soundPlayer = soundPlayer;
            this.claimReward = claimReward;
            this.retrieveMissions = retrieveMissions;
            this.taskPresenterFactory = taskPresenterFactory;

            taskPresenters = new List<TaskPresenter>();
        }

        private MainView GetView()
        {
            // The setup callback hooks the view's back action to GoBack.
            return view.Get(mainView => { mainView.OnBackAction += GoBack; });
        }

        private MissionWinModal GetWinModal()
        {
            return missionWinModal.Get();
        }

        public virtual void Present(long missionId, long secondsToFinish, List<MissionTask> tasks)
        {
            this.missionId = missionId;
            
            var timedUp = secondsToFinish <= 0;
            // A mission counts as completed when no task is Collectable or InProgress, for example
            // when every task is Finished or Blocked.
            var missionCompleted = tasks.Count(task => task.Status == TaskStatus.Collectable || task.Status == TaskStatus.InProgress) == 0;

            // Clearing first drops the presenters and views from a previous Present, so the new
            // list starts at index zero.
            Reset();
            CreateTasks(tasks);
            GoToCurrentTask(tasks);
            
            var headerState = GetHeaderState(timedUp, missionCompleted);
            GetView().Show(headerState);
            // The countdown runs only in the Timer state. A completed mission shows
            // MissionComplete even if its time is also up.
            if (headerState == HeaderState.Timer)
            {
                StartTimer(secondsToFinish);
            }
        }

        public virtual void PresentAndClaimReward(long missionId, long secondsToFinish, List<MissionTask> tasks)
        {
            Present(missionId, secondsToFinish, tasks);

            // The reward animation starts one frame later, after Present has built the task
            // presenters.
            Observable.NextFrame().Subscribe((_) => CollectCurrentReward(tasks));
        }

        private void CollectCurrentReward(List<MissionTask> tasks)
        {
            // Targets the first Collectable task, and its index selects the matching presenter
            // because both lists share the same order.
            var taskOrdinalThatWasCollected = tasks.Select(t => t.Status).IndexOf(s => s == TaskStatus.Collectable);
            taskPresenters[taskOrdinalThatWasCollected].AnimateReward();
        }

        private void GoToCurrentTask(ICollection<MissionTask> tasks)
        {
            var blockedTasks = tasks.Count(task => task.Status == TaskStatus.Blocked);
            // Counts back from the end past the blocked tasks. With 5 tasks of which 2 are
            // Blocked, it scrolls to task 3 of 5.
            var currentTask = tasks.Count - Convert.ToInt32(blockedTasks);

            GetView().ScrollToTask(currentTask, tasks.Count);
        }

        private void StartTimer(long secondsToFinish)
        {
            var mainView = GetView();
            // Each tick passes the formatted remaining time to the view. When the sequence
            // completes, the header switches to TimedUp.
            var timer = Timer(secondsToFinish).Subscribe(mainView.SetTime,
                () => { mainView.SetHeader(HeaderState.TimedUp); });

            subscriptions.Add(timer);
        }

        private HeaderState GetHeaderState(bool timedUp, bool missionCompleted)
        {
            var headerState = HeaderState.Timer;

            if (missionCompleted)
            {
                headerState = HeaderState.MissionComplete;
            }
            else if (timedUp)
            {
                headerState = HeaderState.TimedUp;
            }

            return headerState;
        }

        private void Reset()
        {
            taskPresenters.Clear();
            GetView().Reset();
        }

        private void CreateTasks(List<MissionTask> tasks)
        {
            tasks.ForEach(task =>
            {
                var taskPresenter = taskPresenterFactory.Create(GetView().CreateCrownsTaskView());
                taskPresenter.OnClaimReward += ClaimTaskReward;
                taskPresenters.Add(taskPresenter);
                // Ordinals are one-based because the presenter is added before Count is read, so
                // the third task gets 3 of tasks.Count.
                taskPresenter.Present(task, taskPresenters.Count, tasks.Count);
            });
        }

        public void Hide()
        {
            subscriptions.Dispose();
            
            // The view is hidden only if it was already created, so hiding never instantiates it.
            if (view.IsInstantiated())     GetView().Hide();
        }

        public Type GetViewType()
        {
            return typeof(MainView);
        }

        /// <summary>
        /// The seconds counter is captured and decremented on every emission, including the
        /// immediate one from StartWith. For 3 seconds it emits 2 at once and 1 a second later. It
        /// then reaches 0, which TakeWhile drops, and the sequence completes.
        /// </summary>
        private IObservable<string> Timer(long seconds)
        {
            return Observable.Repeat(Observable.Timer(TimeSpan.FromSeconds(1)))
                .StartWith(0)
                .Do(_ => { seconds--; })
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
            
            // Zip pairs the refetched mission with the animation's first signal, so OnClaimSuccess
            // runs only after both have arrived. The loader starts when the animation ends, and
            // Finally ends it however the chain terminates.
            claimReward.Execute(missionId, reward, taskOrdinal, isLastTask)
                .SelectMany(_ => retrieveMissions.Execute())
                .Zip(animationFinish.Do(_ => { loader.Begin(); }), (mission, _) => mission)
                .Finally(loader.End)
                    .Subscribe(OnClaimSuccess);
        }

        private void OnClaimSuccess(Maybe<MissionProgress> missionProgress)
        {
            // Nothing means there is no current mission, and PresentWin handles that case. A
            // result for a different mission id is ignored.
            missionProgress.Do(mission =>
            {
                if (mission.Id != missionId) return;
                if (mission.IsTimedUp())
                {
                    GoBack();
                }
                else
                {
                    GoToCurrentTask(mission.Tasks);
                    RefreshTasks(mission.Tasks);
                }
            }).DoWhenAbsent(PresentWin);
        }

        private void PresentWin()
        {
            GetWinModal().Show().Subscribe(_ => GoBack());
        }

        private void RefreshTasks(List<MissionTask> missionTasks)
        {
            // Assumes the refreshed mission has at least as many tasks as there are presenters, in
            // the same order.
            for (var i = 0; i < taskPresenters.Count; i++)
            {
                taskPresenters[i].Refresh(missionTasks[i]);
            }
        }
    }
}
