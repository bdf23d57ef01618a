/*
 * Shows and hides a category tower that carries a separate character animator, using the Active
 * bool and ForceAnim trigger on both animators. Showing animates the tower first and the character
 * 0.25 s later. Hiding reverses the order, with the character first and the tower about 0.66 s
 * later. Instant Show and Hide set both animators at once and clear both triggers. The early-exit
 * checks look only at the tower animator's Active bool.
 */
using System;
using Garvotor.Sylania.Shared.Core.Domain;
using UniRx;
using UnityEngine;

namespace Garvotor.Sylania.BattleMode.UnityDelivery.BattleContent
{
    public class Tower : MonoBehaviour, AnimableCategory
    {
        private const string AnimBoolKey = "Active";
        private const string ForceAnimTriggerKey = "ForceAnim";
        [SerializeField] private Category category;
        /// <summary>
        /// Driven with the same Active bool and ForceAnim trigger names as the tower's own
        /// animator.
        /// </summary>
        [SerializeField] private Animator characterAnimator;
        private Animator animator;

        void Awake()
        {
            animator = GetComponent<Animator>();
        }

        public void Show()
        {
            Showing = true;
            animator.SetBool(AnimBoolKey, true);
            animator.ResetTrigger(ForceAnimTriggerKey);
            characterAnimator.SetBool(AnimBoolKey, true);
            characterAnimator.ResetTrigger(ForceAnimTriggerKey);
        }

        public void Hide()
        {
            Showing = false;
            animator.SetBool(AnimBoolKey, false);
            animator.ResetTrigger(ForceAnimTriggerKey);
            characterAnimator.SetBool(AnimBoolKey, false);
            characterAnimator.ResetTrigger(ForceAnimTriggerKey);
        }

        public IObservable<Unit> ShowAnimated()
        {
            // Only the tower animator's bool decides the early return; the character animator's
            // state is not read.
            if (animator.GetBool(AnimBoolKey))
            {
                return Observable.ReturnUnit();
            }
            return Observable
                .ReturnUnit()
                .Do(_ =>
                {
                    Showing = true; 
                })
                .Do(_ =>
                {
                    animator.SetTrigger(ForceAnimTriggerKey);
                })
                .Do(_ =>
                {
                    animator.SetBool(AnimBoolKey, true);
                })
                .Delay(TimeSpan.FromSeconds(0.25f))
                .Do(_ =>
                {
                    characterAnimator.SetTrigger(ForceAnimTriggerKey);
                })
                .Do(_ =>
                {
                    characterAnimator.SetBool(AnimBoolKey, true);
                })
                .Delay(TimeSpan.FromSeconds(0.5f));
        }

        public IObservable<Unit> HideAnimated()
        {
            // As in the show path, only the tower animator's bool is checked, here for an already
            // hidden tower.
            if (!animator.GetBool(AnimBoolKey))
            {
                return Observable.ReturnUnit();
            }
            return Observable
                .ReturnUnit()
                .Do(_ =>
                {
                    Showing = false; 
                })
                .Do(_ =>
                {
                    characterAnimator.SetTrigger(ForceAnimTriggerKey);
                })
                .Do(_ =>
                {
                    characterAnimator.SetBool(AnimBoolKey, false);
                })
                .Delay(TimeSpan.FromSeconds(0.6600000262260437))
                .Do(_ =>
                {
                    animator.SetTrigger(ForceAnimTriggerKey);
                })
                .Do(_ =>
                {
                    animator.SetBool(AnimBoolKey, false);
                })
                .Delay(TimeSpan.FromSeconds(0.15999999642372131f));
        }

        public Category Category()
        {
            return category;
        }

        public bool Showing { get; private set; }
    }
}
