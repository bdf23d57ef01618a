/*
 * Shows an animated loader while at least one Begin is unmatched by an End. It hides by firing the
 * animator's close trigger and deactivating the object once the state machine exits.
 * SetupObservable delays each emitted value until the animator's current state completes.
 */
using System;
using UniRx;
using UnityEngine;

using Garvotor.Sylania.Utils;

namespace Garvotor.Sylania.Loader.UnityDelivery
{
    public class WillyLoaderView : MonoBehaviour, LoaderView
    {
        private int inProgress;
        private Animator animator;
        private IDisposable hideSubscription;

        private void Awake() {
            // Needs an Animator on the first child, and Hide also needs an
            // ObservableStateMachineTrigger behaviour on it.
            animator = transform.GetChild(0).GetComponent<Animator>();
            gameObject.SetActive(false);
        }

        public void Begin() {
            inProgress++;
            UpdateActiveState();
        }

        public void End() {
            inProgress--;
            UpdateActiveState();
        }
        
        public IObservable<T> SetupObservable<T>(IObservable<T> source)
        {
	        // Each value is re-emitted once OnStateComplete fires, using its default
	        // normalized-time threshold of 1.0.
	        return source.SelectMany(value => animator.OnStateComplete().Select(_ => value));
        }

        private void UpdateActiveState() {
            if (inProgress > 0) {
                Show();
            } else {
                Hide();
            }
        }

        private void Show() {
            gameObject.SetActive(true);
        }

        private void Hide() {
            // Every hide replaces the previous exit subscription, and the object is deactivated only after
            // the close animation exits the state machine.
            animator.SetTrigger("close");
            hideSubscription?.Dispose();
            hideSubscription = animator.GetBehaviour<UniRx.Triggers.ObservableStateMachineTrigger>()
                .OnStateMachineExitAsObservable()
                .First()
                .Subscribe(_ => gameObject.SetActive(false));
        }
    }
}
