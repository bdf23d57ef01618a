/*
 * Toggles a category button's character through an Animator driven by an Active bool and a
 * ForceAnim trigger. It has instant and animated variants, and both keep the Showing flag in step.
 * The animated variants are cold observables: the flag and the animator change only when something
 * subscribes, and the Unit arrives after a fixed delay, or at once when the bool already matches.
 */
using System;
using Garvotor.Sylania.Shared.Core.Domain;
using UniRx;
using UnityEngine;

namespace Garvotor.Sylania.BattleMode.UnityDelivery.BattleContent
{
    public class ButtonCharacter : MonoBehaviour, AnimableCategory
    {
        private const string AnimBoolKey = "Active";
        private const string ForceAnimTriggerKey = "ForceAnim";
        [SerializeField] private Category category;
        private Animator animator;

        void Awake()
        {
            animator = GetComponent<Animator>();
        }

        public void Show()
        {
            Showing = true;
            animator.SetBool(AnimBoolKey, true);
            // Clearing the trigger keeps a ForceAnim left unconsumed by an earlier animated call
            // from firing after this instant change.
            animator.ResetTrigger(ForceAnimTriggerKey);
        }

        public void Hide()
        {
            Showing = false;
            animator.SetBool(AnimBoolKey, false);
            animator.ResetTrigger(ForceAnimTriggerKey);
        }

        public IObservable<Unit> ShowAnimated()
        {
            // The check reads the animator's bool at call time, not Showing. If the character is
            // already shown, it returns without touching the animator.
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
                .Delay(TimeSpan.FromSeconds(0.5f));
        }

        public IObservable<Unit> HideAnimated()
        {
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
                    animator.SetTrigger(ForceAnimTriggerKey);
                })
                .Do(_ =>
                {
                    animator.SetBool(AnimBoolKey, false);
                })
                .Delay(TimeSpan.FromSeconds(0.66f));
        }

        public Category Category()
        {
            return category;
        }

        public bool Showing { get; private set; }
    }
}
