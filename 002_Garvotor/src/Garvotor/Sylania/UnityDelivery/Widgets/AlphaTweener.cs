/*
 * Fades every Graphic on this object by driving only their alpha from the FloatTweener stream,
 * while each one keeps its red, green and blue.
 */
using System.Collections.Generic;
using Garvotor.Utilities.Rx;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace Garvotor.Sylania.UnityDelivery.Widgets
{
    public class AlphaTweener : FloatTweener
    {
        private IEnumerable<Graphic> uiElements;

        public override IObservable<Unit> Play()
        {
            return Tween().Do(SetAlpha).Select(_ => Unit.Default);
        }

        /// <summary>
        /// Fetched on first use and cached, so a Graphic added to the object after that is not
        /// faded.
        /// </summary>
        private IEnumerable<Graphic> GetUIElements()
        {
            if(uiElements == null)
            {
                uiElements = GetComponents<Graphic>();
            }
            return uiElements;
        }

        private void SetAlpha(float a)
        {
            foreach (Graphic element in GetUIElements())
            {
                Color currentColor = element.color;
                element.color = new Color(currentColor.r, currentColor.g, currentColor.b, a);
            }
        }
    }
}
