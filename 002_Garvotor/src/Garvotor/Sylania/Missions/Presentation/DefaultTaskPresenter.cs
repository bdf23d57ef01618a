/*
 * Shows one mission task in a DefaultTaskView and runs its reward-claim handshake. Present stores
 * the task's reward and position, fills the view and subscribes to its claim events. When the view
 * raises OnClaimReward, AnimateReward passes those values and a fresh subject to the onClaimReward
 * callback. When the view raises OnClaimRewardAnimationFinish, ClaimReward signals and completes
 * that subject. Refresh redraws only the status-dependent part of the view.
 */
using Garvotor.Sylania.Missions.Core;
using Garvotor.Sylania.Missions.UnityDelivery.Views;
using Garvotor.Translation;
using System;
using UniRx;

namespace Garvotor.Sylania.Missions.Presentation
{
    public class DefaultTaskPresenter : TaskPresenter
    {
        private readonly DefaultTaskView view;
        private readonly Translator translator;
        private int reward;
        private int taskOrdinal;
        private bool isLastTask;
        private readonly Action<int, int, bool, UniRx.IObservable<Unit>> onClaimReward;
        /// <summary>
        /// Created in Present, so a ClaimReward call before Present has no subject to signal.
        /// </summary>
        private ISubject<Unit> animationFinish;

        protected DefaultTaskPresenter() { }
        
        public DefaultTaskPresenter(DefaultTaskView view, Translator translator, Action<int, int, bool, UniRx.IObservable<Unit>> onClaimReward)
        {
            this.view = view;
            this.translator = translator;
            this.onClaimReward = onClaimReward;
        }

        public virtual void Present(MissionTask task, int taskOrdinal, int totalTasks, bool timedUp)
        {
            reward = task.Reward;
            this.taskOrdinal = taskOrdinal;
            // The ordinal is compared directly with the total: ordinal 3 of 3 tasks gives true,
            // and 2 of 3 gives false.
            isLastTask = taskOrdinal == totalTasks;
            view.ShowReward(task.Reward);
            view.ShowTaskOfInfo(taskOrdinal, totalTasks);
            // Handlers are added on each Present call and are not removed in this class.
            view.OnClaimReward += AnimateReward;
            view.OnClaimRewardAnimationFinish += ClaimReward;
            animationFinish = new Subject<Unit>();
            SetDescription(task);
            ShowTask(task);
        }

        private void SetDescription(MissionTask task)
        {
            // task.Accept hands the task to the visitor, which exposes the resulting text as
            // Description.
            TaskDescriptionVisitor descriptionVisitor = new TaskDescriptionVisitor(task.Goal, translator);
            task.Accept(descriptionVisitor);
            view.ShowTaskGoal(descriptionVisitor.Description);
        }

        public void AnimateReward()
        {
            view.ShowFinishedTask();
            onClaimReward(reward, taskOrdinal, isLastTask, animationFinish);
        }

        public virtual void ClaimReward()
        {
            // Emits one value and then completes, so whoever waits on the subject passed out by
            // AnimateReward sees a single signal followed by the end.
            animationFinish.OnNext(Unit.Default);
            animationFinish.OnCompleted();
        }

        private void ShowTask(MissionTask task)
        {
            switch (task.Status)
            {
                case TaskStatus.Blocked:
                    view.ShowLockedTask();
                    break;
                case TaskStatus.InProgress:
                    view.ShowProgress(task.Progress, task.Goal);
                    view.ShowInProgressTask();
                    break;
                case TaskStatus.Collectable:
                    view.ShowCollectableTask();
                    break;
                case TaskStatus.Finished:
                    view.ShowFinishedTask();
                    break;
                default:
                    // Any status outside the four handled cases throws.
                    throw new ArgumentOutOfRangeException();
            }
        }

        public virtual void Refresh(MissionTask task)
        {
            ShowTask(task);
        }
    }
}
