/*
 * Base for components that animate a Color. Tween emits the start color, waits startDelay, then
 * plays the curve-eased tween that ComposeTween builds, and each subclass turns the emitted colors
 * into a side effect in Play. Awake starts Play when playOnAwake is set, and setting playNow
 * starts it again from the next Update.
 */
using System;
using System.Linq;
using Garvotor.Utilities.Rx;
using UniRx;
using UnityEngine;

namespace Garvotor.Sylania.UnityDelivery.Widgets
{
    /// <summary>
    /// Same tween settings as FloatTweener but over Color; Awake and Update tie their
    /// subscriptions to the object's lifetime.
    /// </summary>
    public abstract class ColorTweener : MonoBehaviour
    {
        public Color from = new Color(0.8f, 0.2f, 0.2f, 1f);
        public Color to = new Color(0.2f, 0.5f, 0.8f, 1f);

        public AnimationCurve curve = new AnimationCurve(
            new Keyframe(0f, 0f, 0f, 1f),
            new Keyframe(1f, 1f, 1f, 0f));

        public float duration = 1f;
        public bool pingPong;
        public bool loop;
        public bool playOnAwake = true;
        public float startDelay;
        public bool playNow;

        public IObservable<Color> Tween()
        {
            // From goes out at once and again when the delay timer fires, so the start color holds
            // through the whole delay before the first tween frame.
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

        private IObservable<Color> ComposeTween()
        {
            IObservable<Color> tween = RxTween.Make(from, to, duration, CurveToFunction(curve));
            // Reading the curve at 1 - t plays it backwards. With the default curve, t = 0 gives
            // progress 1 (to) and t = 1 gives progress 0 (from).
            IObservable<Color> pingPongTween = RxTween.Make(from, to, duration, t => CurveToFunction(curve)(1 - t));

            if (pingPong)
            {
                tween = tween.Concat(pingPongTween);
            }
            if (loop)
            {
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
                Play().Subscribe().AddTo(this);
            }
        }
    }
}
