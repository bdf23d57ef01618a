using System;
using UnityEngine;

namespace Quadevel.Presentation.Views.Tweening
{
    /// <summary>
    /// Base of the tween components (TweenAlpha, TweenPosition, TweenOffsetMin, TweenOffsetMax). While enabled it
    /// moves its progress toward the end of the way it plays, Duration seconds from start to end, a step each
    /// frame, and hands the progress shaped by PlayMethod to OnUpdate. At the end it disables itself; enabling and
    /// disabling are reported through OnEnabledChanged.
    /// </summary>
    public abstract class Tweener : MonoBehaviour
    {
        public enum Method
        {
            Linear,
            EaseIn,
            EaseOut,
            EaseInOut,
            BounceIn,
            BounceOut
        }

        public Method PlayMethod = Method.Linear;

        /// <summary>Seconds from start to end.</summary>
        public float Duration = 1f;

        private float progress;
        private bool forward = true;

        public event Action<bool> OnEnabledChanged = enabled => { };

        /// <summary>Adds the tween to the object (or takes the one there) and plays it forward from its start.</summary>
        public static T Begin<T>(GameObject go, float duration) where T : Tweener
        {
            if (go == null)
            {
                return null;
            }
            var tween = go.GetComponent<T>();
            if (tween == null)
            {
                tween = go.AddComponent<T>();
            }
            tween.Duration = duration;
            tween.progress = 0f;
            tween.forward = true;
            tween.enabled = true;
            return tween;
        }

        public void PlayForward()
        {
            Play(true);
        }

        public void PlayReverse()
        {
            Play(false);
        }

        /// <summary>Applies the progress (0 start, 1 end) through the play method's curve.</summary>
        public void Sample(float factor, bool isFinished)
        {
            OnUpdate(Shape(Mathf.Clamp01(factor)), isFinished);
        }

        public virtual void SetStartToCurrentValue()
        {
        }

        public virtual void SetEndToCurrentValue()
        {
        }

        protected abstract void OnUpdate(float factor, bool isFinished);

        private void Play(bool playForward)
        {
            forward = playForward;
            enabled = true;
        }

        private void Update()
        {
            var step = Duration > 0f ? Time.deltaTime / Duration : 1f;
            progress = Mathf.Clamp01(progress + (forward ? step : -step));
            var finished = forward ? progress >= 1f : progress <= 0f;
            Sample(progress, finished);
            if (finished)
            {
                enabled = false;
            }
        }

        private void OnEnable()
        {
            OnEnabledChanged(true);
        }

        private void OnDisable()
        {
            OnEnabledChanged(false);
        }

        private float Shape(float factor)
        {
            switch (PlayMethod)
            {
                case Method.EaseIn:
                    return 1f - Mathf.Cos(factor * Mathf.PI * 0.5f);
                case Method.EaseOut:
                    return Mathf.Sin(factor * Mathf.PI * 0.5f);
                case Method.EaseInOut:
                    return (1f - Mathf.Cos(factor * Mathf.PI)) * 0.5f;
                case Method.BounceIn:
                    return 1f - Bounce(1f - factor);
                case Method.BounceOut:
                    return Bounce(factor);
                default:
                    return factor;
            }
        }

        /// <summary>Rises to 1 in a fall and three shrinking bounces.</summary>
        private static float Bounce(float factor)
        {
            const float strength = 7.5625f;
            const float span = 2.75f;
            if (factor < 1f / span)
            {
                return strength * factor * factor;
            }
            if (factor < 2f / span)
            {
                factor -= 1.5f / span;
                return strength * factor * factor + 0.75f;
            }
            if (factor < 2.5f / span)
            {
                factor -= 2.25f / span;
                return strength * factor * factor + 0.9375f;
            }
            factor -= 2.625f / span;
            return strength * factor * factor + 0.984375f;
        }
    }
}
