/*
 * Counts Begin/End calls and keeps an animated GameObject active while the count is above zero. On
 * hide, it sets the animator's "close" trigger and deactivates only after the state machine exits,
 * provided no new Begin arrived meanwhile. SetupObservable holds each source value until the
 * animator reports a completed state.
 */
using System;
using Garvotor.Sylania.Utils;
using UniRx;
using UnityEngine;

namespace Garvotor.Sylania.Loader.UnityDelivery
{
    public class WillyLoaderView : MonoBehaviour, LoaderView
    {
        private int inProgress;
        private Animator animator;
        private IDisposable hideSubscription;

        private void Awake()
        {
            // The search includes inactive children, since this object is deactivated right after.
            animator = GetComponentInChildren<Animator>(true);
            gameObject.SetActive(false);
        }

        public void Begin()
        {
            inProgress++;
            UpdateActiveState();
        }

        public void End()
        {
            inProgress--;
            UpdateActiveState();
        }

        public IObservable<T> SetupObservable<T>(IObservable<T> source)
        {
            // Each source value is re-emitted once for every emission of
            // animator.OnStateComplete().
            return source.SelectMany(value => animator.OnStateComplete().Select(_ => value));
        }

        private void UpdateActiveState()
        {
            if (inProgress > 0)
                Show();
            else
                Hide();
        }

        private void Show()
        {
            // Disposing the pending hide lets a Begin during the close animation keep the view
            // active.
            hideSubscription?.Dispose();
            hideSubscription = null;
            gameObject.SetActive(true);
        }

        private void Hide()
        {
            animator.SetTrigger("close");
            hideSubscription?.Dispose();
            hideSubscription = animator.GetBehaviour<UniRx.Triggers.ObservableStateMachineTrigger>()
                .OnStateMachineExitAsObservable()
                .First()
                .Subscribe(_ => { if (inProgress <= 0) gameObject.SetActive(false); });
        }
    }
}
