/*
 * Tweens offsetMin, the lower-left corner's offset from the anchors, in the same way as the
 * offsetMax tween. The RectTransform is looked up lazily, OnUpdate blends From and To linearly,
 * and Begin returns Maybe Nothing when no component comes back.
 */
using UnityEngine;
using Functional.Maybe;

namespace Quadevel.Presentation.Views.Tweening
{
    [AddComponentMenu("UI/Garvotor/Tween/Tween offset Min")]
    public class TweenOffsetMin : Tweener
    {
        public Vector2 From;
        public Vector2 To;

        RectTransform trans;


        public RectTransform CachedTransform
        {
            get
            {
                if (trans == null)
                    trans = GetComponent<RectTransform>();
                return trans;
            }
        }

        public Vector2 Value
        {
            get
            {
                return CachedTransform.offsetMin;
            }
            set
            {
                CachedTransform.offsetMin = value;
            }
        }

        void Awake()
        {
        }

        protected override void OnUpdate(float factor, bool isFinished)
        {
            // With From (0,-40), To (0,0) and factor 0.5, the offset becomes (0,-20). Factors
            // outside 0 to 1 extrapolate.
            Value = From * (1f - factor) + To * factor;
        }

        static public Maybe<TweenOffsetMin> Begin(GameObject go, float duration, Vector2 pos)
        {

            var comp = Begin<TweenOffsetMin>(go, duration);

            if (comp == null)
                return Maybe<TweenOffsetMin>.Nothing;

            // The start is the offset at the moment Begin runs, so repeated calls begin from
            // wherever the offset currently is.
            comp.From = comp.Value;
            comp.To = pos;

            // A duration of zero or less passes factor 1 to Sample and disables the component
            // instead of animating.
            if (duration <= 0f)
            {
                comp.Sample(1f, true);
                comp.enabled = false;
            }

            return comp.ToMaybe<TweenOffsetMin>();
        }

        [ContextMenu("Set 'From' to current value")]
        public override void SetStartToCurrentValue() { From = Value; }
        [ContextMenu("Set 'To' to current value")]
        public override void SetEndToCurrentValue() { To = Value; }
        [ContextMenu("Assume value of 'From'")]
        void SetCurrentValueToStart() { Value = From; }
        [ContextMenu("Assume value of 'To'")]
        void SetCurrentValueToEnd() { Value = To; }
    }
}
