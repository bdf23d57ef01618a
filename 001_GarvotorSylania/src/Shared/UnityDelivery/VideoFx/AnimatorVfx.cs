/*
 * Plays a visual-effect prefab that is instantiated once under this object and drives it through
 * its Animator. Show restarts the effect and optionally fires a trigger. It returns a stream of
 * animator event names that ends with ExitEvent when the state machine exits. Hide deactivates the
 * instance and disposes the subscriptions Show made. Init runs lazily from Awake, Show or Hide, so
 * the instance exists before any of them touch it.
 */
using System;
using Garvotor.Utilities.Rx;
using UniRx;
using UniRx.Triggers;
using UnityEngine;

namespace Garvotor.Sylania.Shared.UnityDelivery.VideoFx
{
    public class AnimatorVfx : MonoBehaviour
    {
        public const string ExitEvent = "exit";

        [SerializeField]
        private GameObject vfxPrefab;

        private bool initialized;

        private GameObject instance;
        private Animator animator;

        private readonly Disposer tasks = Disposer.Create();

        private void Awake()
        {
            Init();
        }

        private void Init()
        {
            if (initialized) return;
            instance = Instantiate(vfxPrefab);
            instance.transform.SetParent(transform, false);
            animator = GetAnimator(instance);
            initialized = true;
        }

        public UniRx.IObservable<string> Show(string triggerName = "")
        {
            Init();
            // Deactivating and then reactivating restarts the effect from its start, even if it
            // was already playing.
            instance.SetActive(false);
            instance.SetActive(true);
            SetAnimationTrigger(triggerName);

            var subject = new Subject<string>();
            EmitOnEvents(subject);
            EmitOnExit(subject);

            return subject;
        }

        public void Hide()
        {
            Init();
            instance.SetActive(false);
            tasks.Dispose();
        }

        /// <summary>
        /// Enabling or disabling the component leaves the effect hidden until Show is called.
        /// </summary>
        private void OnEnable()
        {
            Hide();
        }

        private void OnDisable()
        {
            Hide();
        }

        private void SetAnimationTrigger(string triggerName)
        {
            // An empty name, the default, skips the trigger and leaves the animator in its default
            // flow.
            if (triggerName.Length <= 0) return;
            animator.SetTrigger(triggerName);
        }

        private void EmitOnEvents(Subject<string> subject)
        {
            var handler = animator.GetComponent<AnimatorEventHandler>();
            if (handler == null) return;
            var task = handler.events.Subscribe(subject.OnNext);
            tasks.Add(task);
        }

        private void EmitOnExit(Subject<string> subject)
        {
            var task = animator.GetBehaviour<ObservableStateMachineTrigger>()
                .OnStateMachineExitAsObservable()
                .Subscribe(_ =>
                {
                    subject.OnNext(ExitEvent);
                    subject.OnCompleted();
                    // The caller's stream completes first, then Hide tears down these
                    // subscriptions.
                    Hide();
                });
            tasks.Add(task);
        }

        private Animator GetAnimator(GameObject parent)
        {
            // The prefab's first child must carry the Animator; otherwise Init fails with this
            // exception.
            var child = parent.transform.GetChild(0);
            var component = child.GetComponent<Animator>();
            if (component == null)
            {
                throw new Exception("Cannot find Animator in vfx first child");
            }
            return component;
        }
    }
}
