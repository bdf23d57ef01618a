/*
 * Tweens the alpha of the Graphic on the same object from From to To as the Tweener base reports a
 * factor. Begin starts from the current alpha. A duration of zero or less jumps straight to the
 * end value and disables the component.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Quadevel.Presentation.Views.Tweening {
    /// <summary>
    /// Examples:
    /// TweenAlpha.Begin (gameObject, duration, 0.5f);
    /// TweenAlpha.Begin (gameObject, duration, targetPosition); 
    /// </summary>
    
	[AddComponentMenu("UI/Garvotor/Tween/Tween Alpha")]
	public class TweenAlpha : Tweener
	{
		[Range(0f, 1f)]
		public float From = 1f;
		[Range(0f, 1f)]
		public float To = 1f;

		bool cached = false;
		Graphic graphic;
		
		/// <summary>
		/// Found once, on first Value access. With no Graphic, Value reads as 1 and writes do
		/// nothing.
		/// </summary>
		void Cache () {
			cached = true;
			graphic = GetComponent<Graphic> ();
		}

	
		/// <summary>
		/// Tween's current value.
		/// </summary>
		public float Value
		{ 
			get {
				if (cached == false)
					Cache ();
				if (graphic != null) 
					return graphic.color.a;
				return 1f;
			}
			set {
				if (cached == false)
					Cache ();
				if (graphic != null) {
					var c = graphic.color;
					c.a = value;
					graphic.color = c;
				}
			}
		}
		
		/// <summary>
		/// Tween the value.
		/// </summary>
		
		protected override void OnUpdate (float factor, bool isFinished) {

			// Mathf.Lerp clamps the factor, so with From 1 and To 0.5 a factor of 0.5 gives alpha
			// 0.75.
			Value = Mathf.Lerp (From, To, factor);
		}
		
		/// <summary>
		/// Start the tweening operation.
		/// </summary>
		
		static public TweenAlpha Begin (GameObject go, float duration, float alpha) {

			TweenAlpha comp = Begin<TweenAlpha> (go, duration);
			comp.From = comp.Value;
			comp.To = alpha;
			if (duration <= 0f) {
				comp.Sample (1f, true);
				comp.enabled = false;
			}
			return comp;
		}

		public override void SetStartToCurrentValue () { From = Value; }
		public override void SetEndToCurrentValue () { To = Value; }
	}

}
