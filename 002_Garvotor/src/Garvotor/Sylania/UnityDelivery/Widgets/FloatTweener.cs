/*
 * Base for components that animate one float. Tween emits from, holds it for startDelay, then
 * plays the tween that ComposeTween builds from the curve, duration, pingPong and loop fields, and
 * subclasses apply each value in Play. Awake and Update are virtual here, so a subclass that
 * overrides them must call the base to keep playOnAwake and playNow working.
 */
using System;
using System.Linq;
using Garvotor.Utilities.Rx;
using UniRx;
using UnityEngine;

namespace Garvotor.Sylania.UnityDelivery.Widgets
{
    public abstract class FloatTweener : MonoBehaviour
    {
        public float from;
        public float to = 1f;

        public AnimationCurve curve = new AnimationCurve(
            new Keyframe(0f, 0f, 0f, 1f),
            new Keyframe(1f, 1f, 1f, 0f));

        public float duration = 1f;
        public bool pingPong;
        public bool loop;
        public bool playOnAwake = true;
        public float startDelay;
        public bool playNow;

        public IObservable<float> Tween()
        {
            return Observable.Timer(TimeSpan.FromSeconds(startDelay))
                .StartWith(0L)
                .Select(_ => from)
                .Concat(ComposeTween());
        }

        public static Func<float, float> CurveToFunction(AnimationCurve curve)
        {
            // The time of the curve's last key counts as the end, so with a last key at 2, t = 0.5
            // is read at time 1. A curve with no keys makes Last throw.
            var duration = curve.keys.Last().time;
            return t => curve.Evaluate(t * duration);
        }

        private IObservable<float> ComposeTween()
        {
            IObservable<float> tween = RxTween.Make(from, to, duration, CurveToFunction(curve));
            IObservable<float> pingPongTween = RxTween.Make(from, to, duration, t => CurveToFunction(curve)(1 - t));

            if (pingPong)
            {
                tween = tween.Concat(pingPongTween);
            }
            if (loop)
            {
                // RepeatSafe subscribes again after each completion, and each new subscription
                // starts the RxTween clock from zero.
                tween = tween.RepeatSafe();
            }

            return tween;
        }

        protected virtual void Awake()
        {
            if (playOnAwake)
            {
                Play().Subscribe().AddTo(this);
            }
        }

        public abstract IObservable<Unit> Play();


        protected virtual void Update()
        {
            if (playNow)
            {
                playNow = false;
                Play().Subscribe().AddTo(this);
            }
        }
    }
}
