/*
 * Tweens a RectTransform's offsetMax, the upper-right corner's offset from its anchors, from From
 * to To. Begin reads the start from the current offset and returns Nothing when the base Begin
 * yields no component. The context menu entries copy values between the current offset and the two
 * endpoints in the editor.
 */
using UnityEngine;
using Functional.Maybe;

namespace Quadevel.Presentation.Views.Tweening
{
    [AddComponentMenu("UI/Garvotor/Tween/Tween offset Max")]
    public class TweenOffsetMax : Tweener
	{
		public Vector2 From;
		public Vector2 To;

		RectTransform trans;


		public RectTransform CachedTransform
		{
			get {
				if (trans == null)
					trans = GetComponent<RectTransform> ();
				return trans;
			}
		}

		public Vector2 Value
		{ 
			get {
				return CachedTransform.offsetMax;
			}
			set {
				CachedTransform.offsetMax = value;
			}
		}
		
		protected override void OnUpdate (float factor, bool isFinished) {
			// A plain linear mix without clamping: From (0,0), To (10,20) and factor 0.25 give
			// (2.5,5).
			Value = From * (1f - factor) + To * factor;
		}
		
		static public Maybe<TweenOffsetMax> Begin (GameObject go, float duration, Vector2 pos) {

			var comp = Begin<TweenOffsetMax> (go, duration);

            if (comp == null)
                return Maybe<TweenOffsetMax>.Nothing;
                
			comp.From = comp.Value;
			comp.To = pos;
            
			// A duration of zero or less passes factor 1 to Sample and disables the component
			// instead of animating.
			if (duration <= 0f) {
				comp.Sample (1f, true);
				comp.enabled = false;
			}

			return comp.ToMaybe<TweenOffsetMax>(); 
		}
		
		[ContextMenu ("Set 'From' to current value")]
		public override void SetStartToCurrentValue () { From = Value; }
		[ContextMenu ("Set 'To' to current value")]
		public override void SetEndToCurrentValue () { To = Value; }
		[ContextMenu ("Assume value of 'From'")]
		void SetCurrentValueToStart () { Value = From; }
		[ContextMenu ("Assume value of 'To'")]
		void SetCurrentValueToEnd () { Value = To; }
	}
}
