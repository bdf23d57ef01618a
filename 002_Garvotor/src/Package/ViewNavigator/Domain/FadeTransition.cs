/*
 * Cross-fades two views through their CanvasGroup alpha, fading the target in while the source
 * fades out over the same duration. Both views need a CanvasGroup, or the first alpha write fails.
 * onComplete follows the incoming fade; the end of the outgoing fade is ignored.
 */
using System;
using Garvotor.Utilities.Rx;
using UniRx;
using UnityEngine;

namespace Package.ViewNavigator.Domain {
    public class FadeTransition : ITransition {
        private readonly float _animationDuration;

        public FadeTransition(float animationDuration) {
            _animationDuration = animationDuration;
        }

        /// <summary>
        /// onStart runs before the starting alphas are written, so it sees the views' previous
        /// alpha values.
        /// </summary>
        public void In(GameObject from, GameObject to, Action onStart, Action onComplete) {
            onStart();

            var canvasGroupFrom = from.GetComponent<CanvasGroup>();
            var canvasGroupTo = to.GetComponent<CanvasGroup>();
            canvasGroupFrom.alpha = 1;
            canvasGroupTo.alpha = 0;

            RxTween.Make(0f, 1f, _animationDuration, a => 1 * a).Subscribe(a => {
                canvasGroupTo.alpha = a;
            }, exception => { }, onComplete);

            RxTween.Make(1f, 0f, _animationDuration, a => 1 * a).Subscribe(alpha => {
                canvasGroupFrom.alpha = alpha;
            }, exception => { }, () => { });
        }

        /// <summary>
        /// Unlike In, Out writes no starting alphas. Each view keeps the alpha it already has until
        /// the first tween update overwrites it.
        /// </summary>
        public void Out(GameObject from, GameObject to, Action onStart, Action onComplete) {
            onStart();

            var canvasGroupFrom = from.GetComponent<CanvasGroup>();
            var canvasGroupTo = to.GetComponent<CanvasGroup>();

            RxTween.Make(0f, 1000f, _animationDuration, a => 0.001f * a).Subscribe(a => {
                canvasGroupTo.alpha = a;
            }, exception => { }, onComplete);

            RxTween.Make(1f, 0f, _animationDuration, a => 1 * a).Subscribe(alpha => {
                canvasGroupFrom.alpha = alpha;
            }, exception => { }, () => { });
        }
    }
}
