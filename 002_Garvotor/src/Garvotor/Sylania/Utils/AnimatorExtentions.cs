namespace Garvotor.Sylania.Utils
{
    using UnityEngine;
    using UniRx;
    using UniRx.Triggers;

    public static class AnimatorExtentions
    {
        /// <summary>
        /// Fires the trigger, then waits for the resulting state to finish.
        /// </summary>
        public static IObservable<Unit> SetTriggerAndWaitCompletion(this Animator animator, string triggerName,
            float timeToConsiderComplete = 1.0f, string stateName = null)
        {
            animator.SetTrigger(triggerName);
            return animator.OnStateComplete(timeToConsiderComplete, stateName);
        }

        public static IObservable<Unit> OnStateComplete(
            this Animator animator,
            float timeToConsiderComplete = 1.0f,
            string stateName = null)
        {
            float lastUpdateTime = 0f;
            ObservableStateMachineTrigger observableStateMachineTrigger =
                animator.GetBehaviour<ObservableStateMachineTrigger>();

            // Without the trigger behaviour on the controller, completion is signalled
            // immediately.
            if (observableStateMachineTrigger == null)
            {
                return Observable.ReturnUnit();
            }

            // Completes on the first update where normalizedTime reaches the threshold (1.0 means
            // one full play), or where it drops below the highest value seen so far. A drop means
            // the state restarted or was replaced.
            return observableStateMachineTrigger.OnStateUpdateAsObservable()
                .Where(info => InStateName(info, stateName))
                .Do(info =>
                {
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
            // A null stateName accepts any state.
            return (stateName == null) || info.StateInfo.IsName(stateName);
        }
    }
}
