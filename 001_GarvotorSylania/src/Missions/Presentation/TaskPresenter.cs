/*
 * Binds one mission task to a TaskView. Present stores the reward and the task's position, draws
 * the reward, the position, the translated description and the status, and hooks the view's claim
 * events. Claiming runs in two steps. The view's claim event calls AnimateReward, which raises
 * OnClaimReward with an observable. When the view reports that its animation has finished,
 * ClaimReward emits on that observable and completes it. Refresh redraws only the status.
 */
using System;
using Garvotor.Sylania.Missions.Core;
using Garvotor.Sylania.Missions.UnityDelivery.Views;
using Garvotor.Translation;
using UniRx;
using Unit = UniRx.Unit;

namespace Garvotor.Sylania.Missions.Presentation
{
    public class TaskPresenter
    {
        private readonly TaskView view;
        private readonly Translator translator;
        private int reward;
        private int taskOrdinal;
        private bool isLastTask;
        /// <summary>
        /// Handed to OnClaimReward listeners and created anew on each Present call. It emits once
        /// and completes when ClaimReward runs.
        /// </summary>
        private ISubject<Unit> animationFinish;

        public event Action<int, int, bool, IObservable<Unit>> OnClaimReward;

        protected TaskPresenter()
        {
        }

        public TaskPresenter(TaskView view, Translator translator)
        {
            this.view = view;
            this.translator = translator;
        }

        public virtual void Present(MissionTask task, int taskOrdinal, int totalTasks)
        {
            reward = task.Reward;
            this.taskOrdinal = taskOrdinal;
            // True only when the ordinal equals the total, so Present(task, 3, 3) marks the task
            // as the last one.
            isLastTask = taskOrdinal == totalTasks;

            view.ShowReward(task.Reward);
            view.ShowTaskOfInfo(taskOrdinal, totalTasks);
            view.OnClaimReward += AnimateReward;
            view.OnClaimRewardAnimationFinish += ClaimReward;
            animationFinish = new Subject<Unit>();
            
            SetDescription(task);
            ShowTask(task);
        }

        private void SetDescription(MissionTask task)
        {
            var visitor = new TaskDescriptionVisitor(task.Goal, translator);
            task.Accept(visitor);
            view.ShowTaskGoal(visitor.Description);
        }

        public void AnimateReward()
        {
            view.DisableCollectButton();
            view.ShowFinishedTask();
            // OnClaimReward is invoked without a null check, so a listener must be attached before
            // the view can raise a claim.
            OnClaimReward(reward, taskOrdinal, isLastTask, animationFinish);
        }

        public virtual void ClaimReward()
        {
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
                    view.ShowProgressTask();
                    break;
                case TaskStatus.Collectable:
                    view.ShowCollectableTask();
                    break;
                case TaskStatus.Finished:
                    view.ShowFinishedTask();
                    break;
                default:
                    // Any status outside these four cases throws.
                    throw new ArgumentOutOfRangeException();
            }
        }
        
        public virtual void Refresh(MissionTask task)
        {
            ShowTask(task);
        }
    }
}
