/*
 * Reference-counted spinner: overlapping Begin/End pairs share one fade-in and one fade-out, which
 * tween the CanvasGroup alpha. The fade-in stays invisible for InvisibleTime before tweening, so
 * loads shorter than that never show. Each fade disposes the running tween first, so an End during
 * the delay cancels the pending fade-in. SetupObservable returns the source unchanged.
 */
using System;
using Garvotor.Utilities;
using Garvotor.Utilities.Rx;
using Functional.Maybe;
using UniRx;
using UnityEngine;

namespace Garvotor.Sylania.Loader.UnityDelivery
{
    [RequireComponent(typeof(CanvasGroup))]
    public class SpinnerLoaderView : MonoBehaviour, LoaderView
    {
        /// <summary>
        /// Seconds the spinner stays at alpha 0 after activation before the fade-in tween starts.
        /// </summary>
        private const float InvisibleTime = 0.35f;

        private CanvasGroup canvasGroup;
        /// <summary>
        /// Number of Begin calls not yet matched by End; only the change from 0 to 1 fades in and
        /// the return to 0 fades out.
        /// </summary>
        private int inProgress;
        /// <summary>
        /// Start time of the last fade, used to shorten the next fade when they follow closely.
        /// </summary>
        private DateTime beginTimestamp;
        private IDisposable subscription;

        private void Awake()
        {
            canvasGroup = GetComponent<CanvasGroup>();
            // The spinner starts hidden and inactive until the first Begin.
            canvasGroup.alpha = 0;
            gameObject.SetActive(false);
        }

        public void Begin()
        {
            inProgress++;

            if (inProgress == 1)
                FadeIn();
        }

        public void End()
        {
            inProgress--;

            if (inProgress == 0)
                FadeOut();
        }

        private void FadeIn()
        {
            var duration = GetTweenDuration(0.2f);

            beginTimestamp = DateTime.UtcNow;
            canvasGroup.alpha = 0;
            gameObject.SetActive(true);

            subscription
                .ToMaybe()
                .Do(s => { s.Dispose(); });

            // Empty delayed by InvisibleTime emits nothing and only postpones completion, so
            // Concat starts the 0-to-1 tween after that wait.
            subscription = Observable
                .Empty<float>()
                .Delay(TimeSpan.FromSeconds(InvisibleTime))
                .Concat(RxTween.Make(0, 1, duration, Easings.QuadOut))
                .Compose(UpdateAlpha)
                .Subscribe();
        }

        private void FadeOut()
        {
            var duration = GetTweenDuration(0.15f);

            beginTimestamp = DateTime.UtcNow;

            subscription
                .ToMaybe()
                .Do(s => { s.Dispose(); });

            // The fade-out starts from the current alpha, so a fade-in that was cut short fades
            // down from where it reached. The GameObject is deactivated only when the tween
            // completes.
            subscription = RxTween
                .Make(canvasGroup.alpha, 0, duration, Easings.QuadIn)
                .Compose(UpdateAlpha)
                .SubscribeToCompletion(() => { gameObject.SetActive(false); });
        }

        private float GetTweenDuration(float maxDuration)
        {
            var elapsedTime = (float) (DateTime.UtcNow - beginTimestamp).TotalSeconds;
            // The duration is the minimum of the elapsed time and the cap. For example, a fade-in
            // requested 0.05 s after a fade-out began lasts 0.05 s, while after a long idle it
            // lasts the full 0.2 s. On the first call beginTimestamp is default(DateTime), so the
            // full cap applies.
            var remainingDuration = Mathf.Min(elapsedTime, maxDuration);
            return remainingDuration;
        }

        private IObservable<Unit> UpdateAlpha(IObservable<float> param)
        {
            return param
                .Do(t =>
                {
                    canvasGroup.alpha = t;
                })
                .AsUnitObservable();
        }

        public IObservable<T> SetupObservable<T>(IObservable<T> source)
        {
            return source;
        }
    }
}
