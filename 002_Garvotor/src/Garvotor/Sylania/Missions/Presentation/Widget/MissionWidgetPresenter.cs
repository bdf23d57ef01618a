/*
 * Connects a mission widget view to the mission use cases. When the view is enabled it fetches
 * cached mission progress and picks a widget state: start, in progress, collectable, timed up or
 * locked. When the view is clicked it fetches fresh progress behind the loader, then starts the
 * mission, sends a completed task to the navigator for reward collection, or opens the mission.
 * The constructor wraps each use case in a delegate so the loader is applied in one place.
 * Subscriptions made from view events go into a shared disposer, which is disposed when the view
 * reports it was disabled; the start and lose calls subscribe outside it.
 */
using System;
using Garvotor.Sylania.Loader.Presentation;
using Garvotor.Sylania.Loader.UnityDelivery;
using Garvotor.Sylania.Missions.Core;
using Garvotor.Sylania.Missions.Core.Actions;
using Garvotor.Sylania.Missions.Shared;
using Garvotor.Sylania.Shared.Core;
using Garvotor.Utilities.Rx;
using Functional.Maybe;
using UniRx;

namespace Garvotor.Sylania.Missions.Presentation.Widget
{
    public class MissionWidgetPresenter
    {
        private readonly MissionWidget widget;
        private readonly MissionWidgetNavigator navigator;
        private readonly MissionMetrics metrics;

        private readonly MissionsFeatureCheckerGateway featureChecker;

        private readonly Disposer subscriptions;

        private readonly Func<IObservable<Functional.Maybe.Maybe<MissionProgress>>> retrieveMissions;
        private readonly Func<IObservable<Functional.Maybe.Maybe<MissionProgress>>> retrieveMissionsWithCache;
        private readonly Func<long, int, IObservable<Unit>> loseMission;
        private readonly Func<long, IObservable<Unit>> startMission;

        /// <summary>
        /// Leaves every field null, so an instance built this way can only serve a subclass that
        /// overrides OnClick, the one virtual member.
        /// </summary>
        protected MissionWidgetPresenter()
        {
        }

        /// <summary>
        /// Handlers are attached to the widget's events here, so the widget's events hold this
        /// presenter for as long as the widget lives.
        /// </summary>
        public MissionWidgetPresenter(MissionWidget widget, RetrieveMission retrieveMissions, RetrieveMissionWithCache retrieveMissionsWithCache,
            LoseMission loseMissionAction, StartMission startMissionAction, MissionWidgetNavigator navigator, MissionMetrics metrics,
            LoaderView loader, MissionsFeatureCheckerGateway featureChecker)
        {
            this.widget = widget;
            // Only the uncached retrieval shows the loader; the cached retrieval used on enable
            // runs without it.
            this.retrieveMissions = () => retrieveMissions.Execute().ShowLoading(loader);
            this.retrieveMissionsWithCache = retrieveMissionsWithCache.Execute;
            this.navigator = navigator;
            this.metrics = metrics;
            this.featureChecker = featureChecker;

            widget.OnClick += OnClick;
            widget.OnViewDisabled += OnViewDisabled;
            // In the Unity widget OnViewUpdate is raised from OnEnable, so each activation
            // triggers a cached fetch.
            widget.OnViewUpdate += OnViewEnabled;
            subscriptions = Disposer.Create();  

            loseMission = (missionId, currentTask) => loseMissionAction.Execute(missionId, currentTask).ShowLoading(loader);
            startMission = missionId => startMissionAction.Execute(missionId).ShowLoading(loader);
        }

        private void OnViewDisabled()
        {
            subscriptions.Dispose();
        }

        private void OnViewEnabled()
        {
            retrieveMissionsWithCache().Subscribe(PresentMission).AddTo(subscriptions);
        }

        public virtual void OnClick()
        {
            // With no mission, a click asks the navigator to refresh home instead of doing
            // nothing.
            retrieveMissions().Subscribe(progress =>
                progress.Do(DoWhenPresent).DoWhenAbsent(() => navigator.RefreshHome())
            ).AddTo(subscriptions);
        }

        private void PresentMission(Functional.Maybe.Maybe<MissionProgress> maybeMission)
        {
            // A missing mission puts the widget in the locked state.
            maybeMission.Do(PresentMission).DoWhenAbsent(PresentInactive);
        }

        private void DoWhenPresent(MissionProgress progress)
        {
            metrics.ShowMissionProgress(progress);

            // Availability is checked before completion, so a mission that reports both is started
            // rather than collected.
            if (progress.IsAvailableToStart())
            {
                // After the start call finishes, progress is fetched again so the navigator opens
                // the mission with its updated state.
                startMission(progress.Id).Subscribe(_ => RefreshProgress());
            }
            else if (progress.IsTaskCompleted())
            {
                navigator.OnRewardCollected(progress);
            }
            else
            {
                navigator.OnMissionClick(progress);
            }
        }

        private void RefreshProgress()
        {
            // An absent result is ignored here; only a present mission navigates.
            retrieveMissions().Subscribe(progress =>
                progress.Do(navigator.OnMissionClick));
        }

        private void PresentMission(MissionProgress mission)
        {
            // If no predicate matches, the widget keeps whatever state it showed before.
            if (mission.IsAvailableToStart()) widget.Show(State.StartMission);
            else if (mission.IsInProgress()) PresentInProgress(mission);
            else if (mission.IsTaskCompleted()) PresentCompleted();
            else if (mission.IsTimedUp()) PresentTimedUp(mission);
        }

        private void PresentInProgress(MissionProgress mission)
        {
            widget.ToggleCollect(false);
            // The label counts from one: with 2 of 5 tasks completed it shows task 3 of 5.
            widget.SetTaskLabel(mission.CompletedTasks() + 1, mission.Tasks.Count);
            widget.SetTaskSlider(GetCurrentTaskProgress(mission));
            widget.Show(State.InProgress);
        }

        private void PresentCompleted()
        {
            widget.ToggleCollect(true);
            // A completed task always shows a full slider, whatever the task counts are.
            widget.SetTaskSlider(1);
            widget.Show(State.InProgress);
        }

        private void PresentTimedUp(MissionProgress mission)
        {
            widget.ToggleCollect(false);
            // Unlike the in-progress label, this shows the completed count as is, so 2 done of 5
            // reads 2 of 5.
            widget.SetTaskLabel(mission.CompletedTasks(), mission.Tasks.Count);
            widget.SetTaskSlider(GetCurrentTaskProgress(mission));
            widget.Show(State.InProgress);
            // The lose flow starts every time a timed-up mission is presented, including on each
            // re-enable.
            NotifyMissionLose(mission);
        }

        private void NotifyMissionLose(MissionProgress mission)
        {
            // The new flow sends the lose request at once; the old flow gives the action to the
            // navigator, which decides when to run it.
            if (featureChecker.ShouldUseMissionsNewFlow())
            {
                NotifyLose(mission)();
            }
            else
            {
                navigator.OnTimedUp(NotifyLose(mission));  
            }
        }

        private void PresentInactive()
        {
            widget.Show(State.Locked);
        }

        private static float GetCurrentTaskProgress(MissionProgress mission)
        {
            // The cast to float keeps integer division from truncating: progress 3 of goal 4 gives
            // 0.75, not 0.
            var task = mission.Tasks[mission.CurrentTaskIndex().Value];
            return (float) task.Progress / task.Goal;
        }

        /// <summary>
        /// Returns a deferred action; nothing is sent until it is invoked, which lets
        /// NotifyMissionLose either run it now or hand it off.
        /// </summary>
        private Action NotifyLose(MissionProgress mission)
        {
            return () =>
            {
                loseMission(mission.Id, mission.CurrentTaskIndex().Value)
                    .Subscribe(_ => navigator.OnAcceptLose());
            };
        }
    }
}
