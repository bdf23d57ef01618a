/*
 * Presents one mission task card that has a navigation target. Present stores the reward data,
 * wires the view's claim events and draws the card for the task's status. When a claim fires,
 * AnimateReward marks the card finished and hands the stored values plus a completion subject to
 * the owner's callback. ClaimReward later signals that subject, letting the owner finish its claim
 * flow. Refresh redraws only the status, without re-wiring events.
 */
using System;
using Garvotor.Sylania.Missions.Core;
using Garvotor.Sylania.Missions.Shared;
using Garvotor.Sylania.Missions.UnityDelivery.Views;
using Garvotor.Translation;
using UniRx;

namespace Garvotor.Sylania.Missions.Presentation
{
    public class TaskWithTargetPresenter : TaskPresenter
    {
        /// <summary>
        /// No-op default, so an instance from the protected constructor can run AnimateReward
        /// without a null callback.
        /// </summary>
        private readonly Action<int, int, bool, IObservable<Unit>> OnClaimReward = (_, __, ___, ____) => { };

        private readonly TaskWithTargetView view;
        private readonly Translator translator;
        private readonly TaskToTargetNavigatorGateway navigateToTargetGateway;

        private int reward;
        private int taskOrdinal;
        private bool isLastTask;
        private ISubject<Unit> animationFinish;

        protected TaskWithTargetPresenter()
        {
        }

        public TaskWithTargetPresenter(
            TaskWithTargetView view,
            Translator translator,
            TaskToTargetNavigatorGateway navigateToTargetGateway,
            Action<int, int, bool, IObservable<Unit>> onTaskCompletion)
        {
            this.view = view;
            this.translator = translator;
            this.navigateToTargetGateway = navigateToTargetGateway;
            OnClaimReward = onTaskCompletion;
        }

        public virtual void Present(MissionTask task, int taskOrdinal, int totalTasks, bool timedUp)
        {
            reward = task.Reward;
            this.taskOrdinal = taskOrdinal;
            // Ordinals are 1-based, so the last task has an ordinal equal to totalTasks, for
            // example 3 of 3.
            isLastTask = taskOrdinal == totalTasks;
            view.ShowReward(task.Reward);
            view.ShowTaskOfInfo(taskOrdinal, totalTasks);
            view.OnClaimReward += AnimateReward;
            view.OnClaimRewardAnimationFinish += ClaimReward;
            // A new subject on each Present; the subject AnimateReward hands out completes when
            // ClaimReward runs.
            animationFinish = new Subject<Unit>();
            SetDescription(task);
            ShowTask(task, timedUp);
        }

        private void SetDescription(MissionTask task)
        {
            var taskDescriptionVisitor = new TaskDescriptionVisitor(task.Goal, translator);
            task.Accept(taskDescriptionVisitor);
            view.ShowTaskGoal(taskDescriptionVisitor.Description);
        }

        public void AnimateReward()
        {
            view.ShowFinishedTask();
            OnClaimReward(reward, taskOrdinal, isLastTask, animationFinish);
        }

        public virtual void ClaimReward()
        {
            // Emits once and then completes, so the owner's Zip gets exactly one value to pair
            // with the claim result.
            animationFinish.OnNext(Unit.Default);
            animationFinish.OnCompleted();
        }

        private void ShowTask(MissionTask task, bool timedUp)
        {
            switch (task.Status)
            {
                case TaskStatus.Blocked:
                    view.ShowLockedTask();
                    break;
                case TaskStatus.InProgress:
                    view.ShowProgress(task.Progress, task.Goal);
                    if (timedUp)
                        view.ShowInProgressTimedUpTask(task.Targets[0], GoToTarget);
                    else
                        view.ShowInProgressTask(task.Targets[0], GoToTarget);
                    break;
                case TaskStatus.Collectable:
                    view.ShowCollectableTask();
                    break;
                case TaskStatus.Finished:
                    view.ShowFinishedTask();
                    break;
                default: throw new ArgumentOutOfRangeException();
            }
        }

        public virtual void Refresh(MissionTask task)
        {
            // Always draws the not-timed-up variant for InProgress tasks.
            ShowTask(task, false);
        }

        public void GoToTarget(TaskTarget target)
        {
            navigateToTargetGateway.Navigate(target);
        }
    }
}
