/*
 * Turns Unity Animator playback into UniRx observables that emit once when a state finishes. Both
 * public methods go through WaitCompletion. It listens to the animator's
 * ObservableStateMachineTrigger behaviour, optionally limited to one state name. It emits on the
 * first update whose normalized time reaches the threshold or falls below the highest time already
 * seen. SetTriggerAndWaitCompletion fires the trigger first and also ignores a state that was
 * already finished when first seen. An animator without that behaviour yields one immediate
 * emission.
 */
using System;
using UniRx;
using UniRx.Triggers;
using UnityEngine;

namespace Garvotor.Sylania.Utils
{
    public static class AnimatorExtentions
    {
        public static IObservable<Unit> SetTriggerAndWaitCompletion(this Animator animator, string triggerName, float timeToConsiderComplete = 1, string stateName = null)
        {
            // The trigger is set before subscribing, so the first updates seen may still belong to
            // the state being left. The stale-state check handles that case.
            animator.SetTrigger(triggerName);

            return WaitCompletion(animator, timeToConsiderComplete, stateName, true);
        }

        public static IObservable<Unit> OnStateComplete(this Animator animator, float timeToConsiderComplete = 1, string stateName = null)
        {
            return WaitCompletion(animator, timeToConsiderComplete, stateName, false);
        }

        private static IObservable<Unit> WaitCompletion(Animator animator, float timeToConsiderComplete, string stateName, bool afterTrigger)
        {
            // These locals are captured by the lambdas below and keep their values from one update
            // to the next.
            var lastUpdateTime = 0f;
            var firstUpdateSeen = false;
            int? staleStateHash = null;
            var trigger = animator.GetBehaviour<ObservableStateMachineTrigger>();

            // Without the behaviour there is nothing to listen to, so completion is reported at
            // once rather than never.
            if (trigger == null)
            {
                return Observable.ReturnUnit();
            }

            // Threshold 1 example: updates at 0.4, 0.8 then 1.02 emit at 1.02. Updates at 0.4, 0.8
            // then 0.1 emit at 0.1, because the time fell below the 0.8 already seen.
            return trigger
                .OnStateUpdateAsObservable()
                .Where(info => InStateName(info, stateName))
                .Where(info =>
                {
                    // After a trigger with no state name, a state already past the threshold when
                    // first seen is the one the trigger leaves, so it is ignored until it plays
                    // again from below the threshold.
                    if (afterTrigger && stateName == null && !firstUpdateSeen)
                    {
                        firstUpdateSeen = true;
                        if (info.StateInfo.normalizedTime >= timeToConsiderComplete)
                        {
                            // Example: a first update at 1.3 marks that state stale. Its updates
                            // stay filtered until one reports a value such as 0.2, which clears
                            // the mark and passes through.
                            staleStateHash = info.StateInfo.fullPathHash;
                        }
                    }

                    if (staleStateHash == info.StateInfo.fullPathHash)
                    {
                        if (info.StateInfo.normalizedTime >= timeToConsiderComplete)
                        {
                            return false;
                        }

                        staleStateHash = null;
                    }

                    return true;
                })
                .Do(info =>
                {
                    // Keeps the highest normalized time seen. Updates dropped by the filters above
                    // never reach here.
                    if (lastUpdateTime < info.StateInfo.normalizedTime)
                    {
                        lastUpdateTime = info.StateInfo.normalizedTime;
                    }

                })
                .First(info => info.StateInfo.normalizedTime >= timeToConsiderComplete || lastUpdateTime > info.StateInfo.normalizedTime)
                .AsUnitObservable();
        }

        private static  bool InStateName(ObservableStateMachineTrigger.OnStateInfo info,  string stateName)
        {
            // A null name matches every state.
            return stateName == null ||
                   info.StateInfo.IsName(stateName);
        }
    }
}
