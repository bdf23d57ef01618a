using UnityEngine;

namespace Quadevel.Presentation.Views.Tweening
{
    /// <summary>
    /// Tweens the local scale from From to To, as TweenPosition does the position.
    /// </summary>
    public class TweenScale : Tweener
    {
        public Vector3 From = Vector3.one;
        public Vector3 To = Vector3.one;

        protected override void OnUpdate(float factor, bool isFinished)
        {
            transform.localScale = From * (1f - factor) + To * factor;
        }

        public override void SetStartToCurrentValue() { From = transform.localScale; }
        public override void SetEndToCurrentValue() { To = transform.localScale; }
    }
}
