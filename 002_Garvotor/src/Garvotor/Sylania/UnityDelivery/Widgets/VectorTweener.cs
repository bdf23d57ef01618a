/*
 * Base for the components that animate a Vector3, such as the position and scale tweeners. Tween
 * emits from, holds it for startDelay, then plays the eased tween from ComposeTween, and each
 * subclass writes the values in Play. Each Play subscription is tied to this object with AddTo, so
 * it ends when the GameObject is destroyed.
 */
using System;
using System.Linq;
using Garvotor.Utilities.Rx;
using UniRx;
using UnityEngine;

namespace Garvotor.Sylania.UnityDelivery.Widgets
{
    public abstract class VectorTweener : MonoBehaviour
    {
        public Vector3 from = new Vector3(1f, 1f, 1f);
        public Vector3 to = new Vector3(1.5f, 1.5f, 1.5f);

        public AnimationCurve curve = new AnimationCurve(
            new Keyframe(0f, 0f, 0f, 1f),
            new Keyframe(1f, 1f, 1f, 0f));

        public float duration = 1f;
        public bool pingPong;
        public bool loop;
        public bool playOnAwake = true;
        public float startDelay;
        public bool playNow;

        public IObservable<Vector3> Tween()
        {
            return Observable.Timer(TimeSpan.FromSeconds(startDelay))
                .StartWith(0L)
                .Select(_ => from)
                .Concat(ComposeTween());
        }

        public static Func<float, float> CurveToFunction(AnimationCurve curve)
        {
            var duration = curve.keys.Last().time;
            return t => curve.Evaluate(t * duration);
        }

        private IObservable<Vector3> ComposeTween()
        {
            IObservable<Vector3> tween = RxTween.Make(from, to, duration, CurveToFunction(curve));
            IObservable<Vector3> pingPongTween = RxTween.Make(from, to, duration, t => CurveToFunction(curve)(1 - t));

            if (pingPong)
            {
                // With pingPong, the reversed pass follows the forward one. One cycle then lasts
                // twice the duration and ends at the curve's starting value, which is from with
                // the default curve.
                tween = tween.Concat(pingPongTween);
            }
            if (loop)
            {
                // Endless once looping; with no AddTo here, the caller must tie the subscription
                // to a lifetime.
                tween = tween.Repeat();
            }

            return tween;
        }

        private void Awake()
        {
            if (playOnAwake)
            {
                Play().Subscribe().AddTo(this);
            }
        }

        public abstract IObservable<Unit> Play();

        private void Update()
        {
            if (playNow)
            {
                playNow = false;
                // Play starts a new subscription and does not stop one that is already running, so
                // both write every frame until the older one ends.
                Play().Subscribe().AddTo(this);
            }
        }
    }
}
