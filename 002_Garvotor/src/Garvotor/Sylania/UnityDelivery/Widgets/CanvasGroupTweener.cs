/*
 * Writes each tweened float from FloatTweener into the alpha of this object's CanvasGroup, which
 * Unity applies to all the UI beneath it.
 */
using Garvotor.Utilities.Rx;
using UniRx;
using UnityEngine;

namespace Garvotor.Sylania.UnityDelivery.Widgets
{
    public class CanvasGroupTweener : FloatTweener
    {
        private CanvasGroup canvasGroup;

        public override IObservable<Unit> Play()
        {
            return Tween()
                .Do(a => GetCanvasGroup().alpha = a)
                .Select(_ => Unit.Default);
        }

        /// <summary>
        /// Looked up on first use and then cached.
        /// </summary>
        private CanvasGroup GetCanvasGroup()
        {
            if (canvasGroup == null)
            {
                canvasGroup = GetComponent<CanvasGroup>();
            }
            return canvasGroup;
        }
    }
}
