using Quadevel.Presentation.Views.Tweening;
using UnityEngine;

namespace Almenix.Utils
{
    /// <summary>
    /// Fades the alpha of the CanvasGroup on its object from From to To.
    /// </summary>
    public class TweenAlphaCanvasGroup : Tweener
    {
        [Range(0f, 1f)]
        public float From = 0f;
        [Range(0f, 1f)]
        public float To = 1f;

        protected override void OnUpdate(float factor, bool isFinished)
        {
            GetComponent<CanvasGroup>().alpha = Mathf.Lerp(From, To, factor);
        }
    }
}
