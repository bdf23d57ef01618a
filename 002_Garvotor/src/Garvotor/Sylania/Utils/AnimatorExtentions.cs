/*
 * Builds observables that fire once an Animator state finishes, using the update stream of an
 * ObservableStateMachineTrigger behaviour. Both public methods go through WaitCompletion, and one
 * of them sets a trigger first and marks the wait as following it. Completion comes when the
 * watched state's normalized time reaches the threshold. It also comes when that time drops below
 * the highest value seen, which happens when the state restarts or another state takes over.
 */
namespace Garvotor.Sylania.Utils
{
    using UnityEngine;
    using UniRx;
    using UniRx.Triggers;

    public static class AnimatorExtentions
    {
        public static IObservable<Unit> SetTriggerAndWaitCompletion(this Animator animator, string triggerName,
            float timeToConsiderComplete = 1.0f, string stateName = null)
        {
            animator.SetTrigger(triggerName);
            return WaitCompletion(animator, timeToConsiderComplete, stateName, true);
        }

        public static IObservable<Unit> OnStateComplete(
            this Animator animator,
            float timeToConsiderComplete = 1.0f,
            string stateName = null)
        {
            return WaitCompletion(animator, timeToConsiderComplete, stateName, false);
        }

        private static IObservable<Unit> WaitCompletion(Animator animator, float timeToConsiderComplete,
            string stateName, bool afterTrigger)
        {
            float lastUpdateTime = 0f;
            bool firstUpdateSeen = false;
            // Captured once per WaitCompletion call, so every subscription to the returned
            // observable shares this progress state.
            int? staleStateHash = null;
            ObservableStateMachineTrigger observableStateMachineTrigger =
                animator.GetBehaviour<ObservableStateMachineTrigger>();

            if (observableStateMachineTrigger == null)
            {
                // Without the behaviour there is no update stream, so the wait completes at once
                // with a single Unit.
                return Observable.ReturnUnit();
            }

            return observableStateMachineTrigger.OnStateUpdateAsObservable()
                .Where(info => InStateName(info, stateName))
                .Where(info =>
                {
                    // After a trigger with no state name, a state already past the threshold when
                    // first seen is ignored until it plays again from below the threshold.
                    if (afterTrigger && (stateName == null) && !firstUpdateSeen)
                    {
                        firstUpdateSeen = true;
                        if (info.StateInfo.normalizedTime >= timeToConsiderComplete)
                        {
                            // The state is remembered by hash. With threshold 1.0, a first update
                            // at 1.3 marks it stale, later updates at 1.6 are dropped, and one at
                            // 0.1 clears the mark and passes.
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
                    // Runs after filtering, so dropped stale updates never raise the recorded
                    // maximum. For updates 0.4, 0.8 and then 0.1, the wait completes on 0.1
                    // because 0.8 > 0.1, even below the threshold.
                    if (lastUpdateTime < info.StateInfo.normalizedTime)
                    {
                        lastUpdateTime = info.StateInfo.normalizedTime;
                    }
                })
                .First(info =>
                    (info.StateInfo.normalizedTime >= timeToConsiderComplete) ||
                    (lastUpdateTime > info.StateInfo.normalizedTime))
                .AsUnitObservable();
        }

        private static bool InStateName(ObservableStateMachineTrigger.OnStateInfo info, string stateName)
        {
            return (stateName == null) || info.StateInfo.IsName(stateName);
        }
    }
}
