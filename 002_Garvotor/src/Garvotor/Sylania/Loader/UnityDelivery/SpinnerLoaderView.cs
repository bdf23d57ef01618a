/*
 * Fades a CanvasGroup loader in and out around a count of Begin and End calls. The first Begin
 * activates the object and tweens alpha up after a 0.4 s delay at alpha 0. The End that brings the
 * count back to zero tweens alpha down from its current value and deactivates the object when that
 * tween completes. Each fade disposes the previous subscription, so only one tween drives alpha at
 * a time. SetupObservable passes streams through unchanged.
 */
using Garvotor.Utilities;
using Garvotor.Utilities.Rx;
using System;
using Functional.Maybe;
using UniRx;
using UnityEngine;

namespace Garvotor.Sylania.Loader.UnityDelivery
{
    /// <summary>
    /// Empty subclasses add no behaviour; they only give two separate component types.
    /// </summary>
    public class BackgroundSpinnerLoaderView : SpinnerLoaderView { }
    public class ForegroundSpinnerLoaderView : SpinnerLoaderView { }

    [RequireComponent(typeof(CanvasGroup))]
    public class SpinnerLoaderView : MonoBehaviour, LoaderView
    {
        private const float InvisibleTime = 0.4f;

        private CanvasGroup canvasGroup;
        private int inProgress;
        private DateTime beginTimestamp;
        private IDisposable subscription;
        
        private void Awake() {
            canvasGroup = GetComponent<CanvasGroup>();
            canvasGroup.alpha = 0;
            gameObject.SetActive(false);
        }

        public void Begin() {
            inProgress++;

			if (inProgress == 1)
			{
				FadeIn();
			}
        }

        public void End() {
            inProgress--;

			if (inProgress == 0)
			{
				FadeOut();
			}
        }

        private void FadeIn()
        {
			var duration = GetTweenDuration(0.2f);
			
			beginTimestamp = DateTime.UtcNow;
			canvasGroup.alpha = 0;
			gameObject.SetActive(true);
			subscription.ToMaybe().Do(s => s.Dispose());
			subscription = Observable.Concat(
				Observable.Empty<float>().Delay(TimeSpan.FromSeconds(InvisibleTime)),
				RxTween.Make(0, 1, duration, Easings.QuadOut)
			).Compose(UpdateAlpha).Subscribe();
        }

        private void FadeOut()
        {
			var duration = GetTweenDuration(0.15f);
			
			beginTimestamp = DateTime.UtcNow;
			subscription.ToMaybe().Do(s => s.Dispose());
			subscription = RxTween.Make(canvasGroup.alpha, 0, duration, Easings.QuadIn)
				.Compose(UpdateAlpha).SubscribeToCompletion(
					() => gameObject.SetActive(false));
        }
		
        /// <summary>
        /// Caps the fade length by the time since beginTimestamp was last set, and FadeIn reads it
        /// before resetting it. An End 0.05 s after Begin fades out over 0.05 s instead of 0.15 s.
        /// </summary>
        private float GetTweenDuration(float maxDuration)
        {
			var elapsed = (float) (DateTime.UtcNow - beginTimestamp).TotalSeconds;
			var duration = Mathf.Min(elapsed, maxDuration);
			return duration;
        }

		private IObservable<Unit> UpdateAlpha(IObservable<float> param)
		{
			return param.Do(t => canvasGroup.alpha = t).AsUnitObservable();
		}
        
        public IObservable<T> SetupObservable<T>(IObservable<T> source)
        {
	        return source;
        }
    }
}
