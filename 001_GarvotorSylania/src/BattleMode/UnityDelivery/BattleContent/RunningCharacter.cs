/*
 * Plays a one-way run of a category's character through an Animator trigger and reports, as an
 * observable, when one second has passed. Nothing plays until the observable is subscribed.
 */
using System;
using Garvotor.Sylania.Shared.Core.Domain;
using UniRx;
using UnityEngine;

namespace Garvotor.Sylania.BattleMode.UnityDelivery.BattleContent
{
    public class RunningCharacter : MonoBehaviour
    {
        private const string LeftToRightTrigger = "LeftToRight";
        private const string RightToLeftTrigger = "RightToLeft";
        [SerializeField] private Category category;

        public UniRx.IObservable<Unit> ShowLeftToRight()
        {
            // The trigger is set when ReturnUnit emits, which happens on subscription, so each
            // subscription fires it again. The single Unit reaches the subscriber one second
            // later.
            return Observable.ReturnUnit()
                .Do(_ => GetComponent<Animator>().SetTrigger(LeftToRightTrigger))
                .Delay(TimeSpan.FromSeconds(1));
        }

        public UniRx.IObservable<Unit> ShowRightToLeft()
        {
            return Observable.ReturnUnit()
                .Do(_ => GetComponent<Animator>().SetTrigger(RightToLeftTrigger))
                .Delay(TimeSpan.FromSeconds(1));
        }

        public Category Category()
        {
            return category;
        }
    }
}
