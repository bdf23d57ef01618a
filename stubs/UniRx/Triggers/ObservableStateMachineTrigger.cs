// Stands in for UniRx.Triggers.ObservableStateMachineTrigger: an animator state machine behaviour whose calls from
// the engine stand-in's Animator (state update, state exit, state machine exit) become observables.
using UnityEngine;

namespace UniRx.Triggers
{
    /// <summary>
    /// UniRx's trigger also turns state enter, state IK and state machine enter into observables.
    /// This stub offers only the three shown, so the base class's other callbacks raise nothing
    /// here.
    /// </summary>
    public class ObservableStateMachineTrigger : StateMachineBehaviour
    {
        private Subject<OnStateInfo> onStateUpdate;
        private Subject<OnStateInfo> onStateExit;
        private Subject<OnStateMachineInfo> onStateMachineExit;

        public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            Send(onStateUpdate, new OnStateInfo(animator, stateInfo, layerIndex));
        }

        public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            Send(onStateExit, new OnStateInfo(animator, stateInfo, layerIndex));
        }

        public override void OnStateMachineExit(Animator animator, int stateMachinePathHash)
        {
            Send(onStateMachineExit, new OnStateMachineInfo(animator, stateMachinePathHash));
        }

        public IObservable<OnStateInfo> OnStateUpdateAsObservable()
        {
            return onStateUpdate ?? (onStateUpdate = new Subject<OnStateInfo>());
        }

        public IObservable<OnStateInfo> OnStateExitAsObservable()
        {
            return onStateExit ?? (onStateExit = new Subject<OnStateInfo>());
        }

        public IObservable<OnStateMachineInfo> OnStateMachineExitAsObservable()
        {
            return onStateMachineExit ?? (onStateMachineExit = new Subject<OnStateMachineInfo>());
        }

        private static void Send<T>(Subject<T> subject, T info)
        {
            if (subject != null)
            {
                subject.OnNext(info);
            }
        }

        public class OnStateInfo
        {
            public OnStateInfo(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
            {
                Animator = animator;
                StateInfo = stateInfo;
                LayerIndex = layerIndex;
            }

            public Animator Animator { get; private set; }

            public AnimatorStateInfo StateInfo { get; private set; }

            public int LayerIndex { get; private set; }
        }

        public class OnStateMachineInfo
        {
            public OnStateMachineInfo(Animator animator, int stateMachinePathHash)
            {
                Animator = animator;
                StateMachinePathHash = stateMachinePathHash;
            }

            public Animator Animator { get; private set; }

            public int StateMachinePathHash { get; private set; }
        }
    }
}
