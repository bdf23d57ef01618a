/*
 * Counts a TextMeshPro label toward a target one step at a time and fires an Animator scale
 * trigger for each step. Each step fires the trigger, waits about 83 ms, writes the next value,
 * then waits about 166 ms before AnimateIfNeeded recurses. So going from 3 to 6 takes three steps
 * of about 249 ms each. ForceValue jumps straight to a value, and disabling the object mid-count
 * snaps the label to the target.
 */
using System;
using TMPro;
using UniRx;
using UnityEngine;

namespace Garvotor.Sylania.BattleMode.UnityDelivery
{
    public class AnimatedNumber : MonoBehaviour
    {
        private const float SecondsToSetLabel = 83 / 1000.0f;
        private const float SecondsForNextAnim = 166 / 1000.0f;
   
        private IDisposable animSubscription;
        private int target;
        private int current;

        public void ForceValue(int value)
        {
            SetValue(value);
            SetTarget(value);
        }

        public void SetTarget(int value)
        {
            target = value;
            AnimateIfNeeded();
        }

        private void SetValue(int value)
        {
            current = value;
            GetComponent<TextMeshProUGUI>().text =  current.ToString();
        }
   
        private void OnDisable()
        {
            if(animSubscription != null)
            {
                // ForceValue makes current equal target, so its AnimateIfNeeded call returns at
                // once instead of starting another step.
                ForceValue(target);
                animSubscription.Dispose();
            }
        }
   
        private void OnEnable()
        {
            AnimateIfNeeded();
        }
   
        private void AnimateIfNeeded()
        {
            if(current == target) return;
       
            IObservable<Unit> animObservable = Observable.ReturnUnit();
            if(target > current)
            {
                animObservable = AnimateToValue(current + 1);
            }
            else if(target < current)
            {
                animObservable = AnimateToValue(current - 1);
            }

            // Holds only the latest step's subscription; each step replaces it with the one for
            // the next step.
            animSubscription = animObservable.Subscribe(_ => AnimateIfNeeded());
        }
   
        private IObservable<Unit> AnimateToValue(int newValue)
        {
            return Observable.ReturnUnit()
                .Do(_ => TriggerAnim())
                .Delay(TimeSpan.FromSeconds(SecondsToSetLabel))
                .Do(_ => SetValue(newValue))
                .Delay(TimeSpan.FromSeconds(SecondsForNextAnim));
        }

        private void TriggerAnim()
        {
            GetComponent<Animator>().SetTrigger("PlayScale");
        }
    }
}
