/*
 * Tweens a Transform's position from From to To, in local space by default or in world space when
 * WorldSpace is set. Value reads and writes in the space WorldSpace selects, and OnUpdate blends
 * the endpoints linearly. Both Begin overloads start from the current position and jump straight
 * to the end when the duration is zero or less.
 */
using UnityEngine;

namespace Quadevel.Presentation.Views.Tweening
{
    /// <summary>
    /// Examples:
    /// TweenPosition.Begin (gameObject, duration, new Vector3 (200f, 298f, 76f));
    /// TweenPosition.Begin (gameObject, duration, targetPosition, true); 
    /// </summary>

    [AddComponentMenu("UI/Garvotor/Tween/Tween Position")]
    public class TweenPosition : Tweener
    {
        public Vector3 From;
        public Vector3 To;

        /// <summary>
        /// Hidden from the inspector. Only the four-argument Begin sets it; the three-argument one
        /// keeps whatever value the component already has.
        /// </summary>
        [HideInInspector]
        public bool WorldSpace = false;

        Transform trans;


        public Transform CachedTransform
        {
            get
            {
                if (trans == null)
                    trans = transform;
                return trans;
            }
        }

        public Vector3 Value
        {
            get
            {
                return WorldSpace ? CachedTransform.position : CachedTransform.localPosition;
            }
            set
            {
                if (WorldSpace)
                    CachedTransform.position = value;
                else
                    CachedTransform.localPosition = value;
            }
        }

        void Awake()
        {
        }

        protected override void OnUpdate(float factor, bool isFinished)
        {
            // From (0,0,0), To (100,50,0) and factor 0.2 give (20,10,0).
            Value = From * (1f - factor) + To * factor;
        }

        static public TweenPosition Begin(GameObject go, float duration, Vector3 pos)
        {

            TweenPosition comp = Begin<TweenPosition>(go, duration);
            comp.From = comp.Value;
            comp.To = pos;
            if (duration <= 0f)
            {
                comp.Sample(1f, true);
                comp.enabled = false;
            }
            return comp;
        }

        static public TweenPosition Begin(GameObject go, float duration, Vector3 pos, bool worldSpace)
        {

            TweenPosition comp = Begin<TweenPosition>(go, duration);
            // WorldSpace is set before From is read, so the start position is taken in the same
            // space the tween will write.
            comp.WorldSpace = worldSpace;
            comp.From = comp.Value;
            comp.To = pos;
            if (duration <= 0f)
            {
                comp.Sample(1f, true);
                comp.enabled = false;
            }
            return comp;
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
