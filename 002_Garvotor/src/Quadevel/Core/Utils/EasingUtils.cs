using System.Collections.Generic;

namespace Quadevel.Core.Utils
{
    /// <summary>
    /// Easing curves for moving a point from a start to an end over a duration.
    /// </summary>
    public static class EasingUtils
    {
        public enum EaseType
        {
            Linear,
            EaseInOutExpo
        }

        public static class Vector3
        {
            public delegate UnityEngine.Vector3 EaseFunction(UnityEngine.Vector3 start, UnityEngine.Vector3 end, float t);

            public static readonly Dictionary<string, EaseFunction> EaseByType = new Dictionary<string, EaseFunction>
            {
                { EaseType.Linear.ToString(), (start, end, t) => start + (end - start) * t },
                { EaseType.EaseInOutExpo.ToString(), (start, end, t) => start + (end - start) * InOutExpo(t) }
            };
        }

        /// <summary>
        /// Where the point stands after elapsed of duration: the end once the time is over.
        /// </summary>
        public static UnityEngine.Vector3 Tween(UnityEngine.Vector3 start, UnityEngine.Vector3 end, float elapsed, float duration, Vector3.EaseFunction ease)
        {
            return elapsed >= duration ? end : ease(start, end, elapsed / duration);
        }

        private static float InOutExpo(float t)
        {
            if (t <= 0f)
            {
                return 0f;
            }
            if (t >= 1f)
            {
                return 1f;
            }
            return t < 0.5f
                ? (float) System.Math.Pow(2, 20 * t - 10) / 2
                : (2 - (float) System.Math.Pow(2, -20 * t + 10)) / 2;
        }
    }
}
