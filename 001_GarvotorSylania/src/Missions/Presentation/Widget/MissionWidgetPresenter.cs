/*
 * Drives the mission widget on the home screen. Present chooses between hidden, locked and mission
 * display from feature checks. The mission display loads progress through the cached retrieval and
 * maps the mission's status to a widget state. A click fetches progress again with a loader shown,
 * then starts the mission, opens the reward claim, or opens the mission screen. When a mission has
 * timed up, the widget shows a popup whose confirmation runs the lose action and returns home.
 */
using System;
using Garvotor.Sylania.AppSettings.Core.Domain.Services;
using Garvotor.Sylania.Inventory.Core.Actions;
using Garvotor.Sylania.Inventory.Core.Actions.Messages;
using Garvotor.Sylania.Inventory.Core.Domain;
using Garvotor.Sylania.Loader.UnityDelivery;
using Garvotor.Sylania.Missions.Core;
using Garvotor.Sylania.Missions.Core.Actions;
using Garvotor.Sylania.Missions.Infrastructure;
using Garvotor.Sylania.Shared.Core.Service;
using Garvotor.Sylania.Shared.Infrastructure;
using Garvotor.Translation;
using Garvotor.Utilities.Rx;
using Functional.Maybe;
using UniRx;
using Unit = UniRx.Unit;

namespace Garvotor.Sylania.Missions.Presentation.Widget
{
    public class MissionWidgetPresenter
    {
        private readonly MissionWidget widget;
        private readonly MissionWidgetNavigator navigator;
        private readonly Metrics metrics;
        private readonly Translator translator;
        private readonly AppSettingsService appSettingsService;
        private readonly Disposer subscriptions;
        /// <summary>
        /// The click path wraps retrieval in ShowLoading so the loader view is shown while it runs.
        /// The cached variant below is called without a loader.
        /// </summary>
        private readonly Func<IObservable<Maybe<MissionProgress>>> retrieveMissions;
        private readonly Func<IObservable<Maybe<MissionProgress>>> retrieveMissionsesWithCache;
        private readonly Func<long, int, IObservable<Unit>> loseMission;
        private readonly Func<long, IObservable<Unit>> startMission;
        private readonly Func<bool> isMissionDisabled;
        private readonly Func<bool> lockedByUserLevel;
        private readonly Func<MainFeature> missionFeature;
        private readonly LoaderView loader;
        private readonly Func<Features> features;

        protected MissionWidgetPresenter()
        {
        }

        public MissionWidgetPresenter(MissionWidget widget, Disposer parentSubscriptions, RetrieveMissions retrieveMissions, RetrieveMissions retrieveMissionsesWithCache,
            LoseMission loseMissionAction, StartMission startMissionAction, MissionWidgetNavigator navigator, Metrics metrics, FeatureChecker featureChecker, FeaturesService featuresService, Translator translator, LoaderView loader)
        {
            this.widget = widget;
            this.loader = loader;
            // The caller's Disposer is shared rather than copied, so disposing it ends the
            // subscriptions this presenter adds.
            subscriptions = parentSubscriptions;
            this.retrieveMissions = () => Loader.Presentation.Loader.ShowLoading(retrieveMissions.Execute(), loader);
            this.retrieveMissionsesWithCache = retrieveMissionsesWithCache.Execute;
            this.navigator = navigator;
            this.metrics = metrics;
            this.translator = translator;
            widget.OnClick += OnClick;
            isMissionDisabled = () => !featureChecker.IsMissionEnabled();
            missionFeature = featuresService.MissionFeature;
            lockedByUserLevel = featureChecker.IsMainFeaturesLockedByUserLevel;

            loseMission = (missionId, currentTask) =>
                Loader.Presentation.Loader.ShowLoading(loseMissionAction.Execute(missionId, currentTask), loader);

            startMission = missionId => Loader.Presentation.Loader.ShowLoading(startMissionAction.Execute(missionId), loader);
        }

        public virtual void Present()
        {
            // The disabled check runs before the level lock, so a mission that is both disabled
            // and locked is hidden rather than shown as locked.
            if (isMissionDisabled())
            {
                Hide();
                return;
            }

            if (lockedByUserLevel())
            {
                ShowLocked();
                return;
            }
            
            ShowMission();
        }

        public virtual void OnClick()
        {
            // If a mission comes back, DoWhenPresent picks where to go. If none does, the home
            // screen is presented again.
            var subscripcion = retrieveMissions()
                .Subscribe(progress => progress
                    .Do(DoWhenPresent)
                    .DoWhenAbsent(navigator.RefreshHome));
            
            subscriptions.Add(subscripcion);
        } 
        
        private void Hide()
        {
            widget.Hide();
        }

        private void ShowLocked()
        {
            var feature = missionFeature();
            // When the feature reports Enabled, this branch shows nothing and the widget keeps its
            // current state.
            if (!feature.Enabled)
            {
                widget.Show(State.LockedFeature,
                    translator.TranslateByPosition("TID_reach_level", feature.EnabledAtLevel),
                    translator.TranslateByPosition("TID_missions_locked", feature.EnabledAtLevel));
            }
        }
        
        private void ShowMission()
        {
            var subscripcion = retrieveMissionsesWithCache()
                .Subscribe(PresentMission);
            
            subscriptions.Add(subscripcion);
        }

        private void PresentMission(Maybe<MissionProgress> maybeMission)
        {
            // Calls the MissionProgress overload when a mission is present, and shows the Locked
            // state when none is.
            maybeMission
                .Do(PresentMission)
                .DoWhenAbsent(PresentInactive);
        }

        private void DoWhenPresent(MissionProgress progress)
        {
            metrics.ShowMissionProgress(progress);
            // The checks run in order: a mission that can start is started and then opened, a
            // completed task goes to the reward claim, and anything else opens the mission screen.
            if (progress.IsAvailableToStart())
            {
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
            // Fetches progress again after starting so that MainPresenter receives the post-start
            // state. If nothing comes back, nothing happens.
            retrieveMissions()
                .Subscribe(progress => progress.Do(navigator.OnMissionClick));
        }

        private void PresentMission(MissionProgress mission)
        {
            if (mission.IsAvailableToStart())
            {
                widget.Show(State.StartMission);
            }
            else if (mission.IsInProgress())
            {
                widget.ToggleCollect(false);
                // The label counts the task in progress from one. With 2 of 5 tasks completed it
                // shows task 3 of 5, while the timed-up branch shows the completed count without
                // adding one.
                widget.SetTaskLabel(mission.CompletedTasks() + 1, mission.Tasks.Count);
                widget.SetTaskSlider(GetCurrentTaskProgress(mission));
                widget.Show(State.InProgress);
            }
            else if (mission.IsTaskCompleted())
            {
                widget.ToggleCollect(true);
                // A completed task shows a full slider, whatever its stored progress.
                widget.SetTaskSlider(1);
                widget.Show(State.InProgress);
            }
            else if (mission.IsTimedUp())
            {
                widget.ToggleCollect(false);
                widget.SetTaskLabel(mission.CompletedTasks(), mission.Tasks.Count);
                widget.SetTaskSlider(GetCurrentTaskProgress(mission));
                widget.Show(State.InProgress);
                navigator.OnTimedUp(NofityLose(mission));
            }
        }

        private void PresentInactive()
        {
            widget.Show(State.Locked);
        }

        private static float GetCurrentTaskProgress(MissionProgress mission)
        {
            // Requires a current task index, because Value is read from the Maybe without a check.
            // The cast to float avoids integer division: progress 3 of goal 10 gives 0.3 rather
            // than 0.
            var task = mission.Tasks[mission.CurrentTaskIndex().Value];
            return ((float)task.Progress) / task.Goal;
        }

        private Action NofityLose(MissionProgress mission)
        {
            // The lose call is deferred until the popup action runs, and it uses the mission id
            // and task index captured here.
            return () => loseMission(mission.Id, mission.CurrentTaskIndex().Value)
                .Subscribe(_ => navigator.OnAcceptLose());
        }
    }
}
