/*
 * Task card view. The state methods only record the name of an Animator bool parameter, and Update
 * pushes it to the animator once per change. The other setters write progress, reward, title and
 * goal text directly. Claim and claim-animation events are forwarded to the child CollectContainer
 * and TaskViewCollectAnimation, so subscriptions live on those components.
 */
using System;
using Garvotor.UnityTranslationClient;
using TMPro;
using UnityEngine;

namespace Garvotor.Sylania.Missions.UnityDelivery.Views
{
    public class DefaultTaskView: MonoBehaviour
    {
        [SerializeField] private ProgressContainer progressContainer;
        [SerializeField] private CollectContainer collectContainer;
        [SerializeField] private TaskViewCollectAnimation animation;
        [SerializeField] private TextMeshProUGUI reward;
        [SerializeField] private ParameterizedLocalizedTextMeshPro title;
        [SerializeField] private TextMeshProUGUI info;
        [SerializeField] private Animator transitionAnimator;

        /// <summary>
        /// Holds the Animator parameter to raise; it stays null until a Show state method runs, and
        /// previousAnimationState records the last one applied.
        /// </summary>
        private string animationState;
        private string previousAnimationState;

        public virtual event Action OnClaimReward
        {
            // Handlers are stored on the child component, so the child must be assigned before
            // anything subscribes.
            add { collectContainer.OnClaim += value; }
            remove { collectContainer.OnClaim -= value; }
        }

        public virtual event Action OnClaimRewardAnimationFinish
        {
            add { animation.OnCollectAnimationFinish += value; }
            remove { animation.OnCollectAnimationFinish -= value; }
        }

        public virtual void ShowLockedTask()
        {
            animationState = "LockedBool";
        }

        public virtual void ShowInProgressTask()
        {
            animationState = "ProgressBarBool";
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
            // A reward of 5 shows as x5.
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

        private void Update()
        {
            // If several state methods run in one frame, only the last one reaches the animator.
            // Only the new bool is set true; earlier bools are not cleared here.
            if(animationState != previousAnimationState)
            {
                previousAnimationState = animationState;
                transitionAnimator.SetBool(animationState, true);
            }

        }
    }
}
