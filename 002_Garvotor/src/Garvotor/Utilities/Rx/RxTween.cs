/*
 * Builds tweens driven by frames. Each Make adds up Time.deltaTime on every update, stops at
 * duration with a final sample placed exactly at duration, and divides by duration to get progress
 * from 0 to 1. It then applies the easing function and interpolates between the two values. The
 * float, Vector3 and Color overloads share every stage but the last. Each subscription keeps its
 * own elapsed time, so repeating restarts the clock.
 */
using UniRx;
using UnityEngine;

namespace Garvotor.Utilities.Rx
{
    public static class RxTween
    {
        public static IObservable<float> Make(float initialValue, float finalValue, float duration, System.Func<float, float> easing)
        {
            return Observable.EveryUpdate()
                .Compose(TimeSinceTweenStart)
                .Compose(Until(duration))
                .Compose(EaseTime(duration, easing))
                .Select(easedProgress => ComputeValue(initialValue, finalValue, easedProgress));
        }

        public static IObservable<Vector3> Make(Vector3 initialValue, Vector3 finalValue, float duration, System.Func<float, float> easing)
        {
            return Observable.EveryUpdate()
                .Compose(TimeSinceTweenStart)
                .Compose(Until(duration))
                .Compose(EaseTime(duration, easing))
                .Select(easedProgress => ComputeValue(initialValue, finalValue, easedProgress));
        }

        public static IObservable<Color> Make(Color initialValue, Color finalValue, float duration, System.Func<float, float> easing)
        {
            return Observable.EveryUpdate()
                .Compose(TimeSinceTweenStart)
                .Compose(Until(duration))
                .Compose(EaseTime(duration, easing))
                .Select(easedProgress => ComputeValue(initialValue, finalValue, easedProgress));
        }

        private static IObservable<float> TimeSinceTweenStart(IObservable<long> everyUpdate)
        {
            // The first sample is that frame's deltaTime rather than zero.
            return everyUpdate
                .Select(_ => Time.deltaTime)
                .Scan(0f, (accumulatedTime, timeSincePreviousUpdate) => accumulatedTime + timeSincePreviousUpdate);
        }

        private static System.Func<IObservable<float>, IObservable<float>> Until(float duration)
        {
            // With duration 1 and frames of 0.4 s, the samples 0.4 and 0.8 pass and 1.2 fails,
            // which ends the sequence. The appended 1 then makes the last progress exactly 1.
            return timeSinceTweenStarted => timeSinceTweenStarted
                .TakeWhile(time => time < duration)
                .Concat(Observable.Return(duration));
        }

        private static System.Func<IObservable<float>, IObservable<float>> EaseTime(float duration, System.Func<float, float> easing)
        {
            return timeSinceTweenStarted => timeSinceTweenStarted
                .Select(time => time / duration)
                .Select(easing);
        }

        /// <summary>
        /// The result is not clamped, so an easing that returns more than 1 or less than 0 carries
        /// the value past the ends.
        /// </summary>
        private static float ComputeValue(float initialValue, float finalValue, float progress)
        {
            return initialValue + progress * (finalValue - initialValue);
        }

        private static Vector3 ComputeValue(Vector3 initialValue, Vector3 finalValue, float progress)
        {
            return initialValue + progress * (finalValue - initialValue);
        }

        private static Color ComputeValue(Color initialValue, Color finalValue, float progress)
        {
            // Color arithmetic works on all four channels, alpha included.
            return initialValue + progress * (finalValue - initialValue);
        }
    }
}
