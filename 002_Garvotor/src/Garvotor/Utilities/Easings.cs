using System;

namespace Garvotor.Utilities
{
    /// <summary>
    /// Easing curves for the tweens (RxTween.Make takes them as its easing): each maps the progress of a tween,
    /// 0 at its start and 1 at its end, to how far the value has moved, also 0 at the start and 1 at the end.
    /// "In" curves start slow, "Out" curves end slow, "InOut" curves do both.
    /// </summary>
    public static class Easings
    {
        public static float Linear(float t)
        {
            return t;
        }

        public static float QuadIn(float t)
        {
            return t * t;
        }

        public static float QuadOut(float t)
        {
            return t * (2f - t);
        }

        public static float QuadInOut(float t)
        {
            return t < 0.5f ? 2f * t * t : 1f - 2f * (1f - t) * (1f - t);
        }

        public static float CubicOut(float t)
        {
            var left = 1f - t;
            return 1f - left * left * left;
        }

        public static float CubicInOut(float t)
        {
            var left = 1f - t;
            return t < 0.5f ? 4f * t * t * t : 1f - 4f * left * left * left;
        }

        public static float QuintOut(float t)
        {
            var left = 1f - t;
            return 1f - left * left * left * left * left;
        }

        public static float SineIn(float t)
        {
            return 1f - (float)Math.Cos(t * Math.PI / 2);
        }

        public static float SineOut(float t)
        {
            return (float)Math.Sin(t * Math.PI / 2);
        }

        public static float SineInOut(float t)
        {
            return (1f - (float)Math.Cos(t * Math.PI)) / 2f;
        }

        public static float CircOut(float t)
        {
            var left = 1f - t;
            return (float)Math.Sqrt(1f - left * left);
        }
    }
}
