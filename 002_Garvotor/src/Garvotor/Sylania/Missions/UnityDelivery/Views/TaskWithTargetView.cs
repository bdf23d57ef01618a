/*
 * Task card with a go-to-target button. It handles Animator state changes, text setters and
 * forwarded claim events the same way as DefaultTaskView. The in-progress and timed-up states also
 * store a closure that passes their TaskTarget to a caller's callback, and the button runs that
 * closure when clicked.
 */
using System;
using Garvotor.Sylania.Missions.Core;
using Garvotor.UnityTranslationClient;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Garvotor.Sylania.Missions.UnityDelivery.Views
{
    public class TaskWithTargetView: MonoBehaviour
    {
        [SerializeField] private ProgressContainer progressContainer;
        [SerializeField] private CollectContainer collectContainer;
        [SerializeField] private TaskViewCollectAnimation animation;
        [SerializeField] private TextMeshProUGUI reward;
        [SerializeField] private ParameterizedLocalizedTextMeshPro title;
        [SerializeField] private TextMeshProUGUI info;
        [SerializeField] private Animator transitionAnimator;
        [SerializeField] private Button goToTargetButton;
        
        /// <summary>
        /// Holds the Animator parameter to raise; previousAnimationState remembers the last one
        /// applied so Update sets each change only once.
        /// </summary>
        private string animationState;
        private string previousAnimationState;
        /// <summary>
        /// Starts as a no-op so clicking the button before any in-progress state has been shown
        /// does nothing.
        /// </summary>
        private Action goToTarget = () => { };

        public virtual event Action OnClaimReward
        {
            add { collectContainer.OnClaim += value; }
            remove { collectContainer.OnClaim -= value; }
        }

        public virtual event Action OnClaimRewardAnimationFinish
        {
            add { animation.OnCollectAnimationFinish += value; }
            remove { animation.OnCollectAnimationFinish -= value; }
        }

        private void Awake()
        {
            // The lambda reads the field at click time, so the closure stored by the latest
            // in-progress call is the one that runs.
            goToTargetButton.onClick.AddListener(() =>
            {
                goToTarget();
            });
        }

        private void Update()
        {
            // Only the most recent state in a frame is applied, and bools set earlier stay true
            // unless the animator clears them.
            if(animationState != previousAnimationState)
            {
                previousAnimationState = animationState;
                transitionAnimator.SetBool(animationState, true);
            }

        }

        public virtual void ShowLockedTask()
        {
            animationState = "LockedBool";
        }

        /// <summary>
        /// Replaces the click action with one that sends this task's target to the given callback.
        /// </summary>
        public virtual void ShowInProgressTask(TaskTarget taskTarget, Action<TaskTarget> goToTarget)
        {
            animationState = "ProgressBarBool";
            this.goToTarget = () => goToTarget(taskTarget);
        }

        /// <summary>
        /// The timed-up variant keeps the button active with the same target. Locked, collectable
        /// and finished states keep whatever action was stored last.
        /// </summary>
        public virtual void ShowInProgressTimedUpTask(TaskTarget taskTarget, Action<TaskTarget> goToTarget)
        {
            animationState = "InProgressTimeUpBool";
            this.goToTarget = () => goToTarget(taskTarget);
        }

        public virtual void ShowProgress(int current, int total)
        {
            progressContainer.SetProgress(current, total);
        }

        public virtual void ShowCollectableTask()
        {
            animationState = "CollectBool";
        }

        public virtual void ShowFinishedTask()
        {
            animationState = "FinishedBool";
        }

        public virtual void ShowReward(int reward)
        {
            // A reward of 12 shows as x12.
            this.reward.text = "x" + reward;
        }

        public virtual void ShowTaskOfInfo(int current, int total)
        {
            // Fills the localized task-progress text with the task position and the total count.
            title.RefreshByPositionWithKey(
                "TID_mission_task_progress",
                current,
                total
            );
        }

        public virtual void ShowTaskGoal(string description)
        {
            info.text = description;
        }
    }
}
