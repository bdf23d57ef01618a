/*
 * Sets the whole color, alpha included, of every Graphic on this object to each value of the
 * ColorTweener stream, so each emitted color replaces the old one outright.
 */
using System.Collections.Generic;
using Garvotor.Sylania.UnityDelivery.Widgets;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace Package
{
    public class UIColorTweener : ColorTweener
    {
        private IEnumerable<Graphic> uiElements;

        public override IObservable<Unit> Play()
        {
            return Tween().Do(SetColor).Select(_ => Unit.Default);
        }

        /// <summary>
        /// Fetched on first use and cached, so a Graphic added to the object after that is not
        /// colored.
        /// </summary>
        private IEnumerable<Graphic> GetUIElements()
        {
            if (uiElements == null)
            {
                uiElements = GetComponents<Graphic>();
            }
            return uiElements;
        }

        private void SetColor(Color color)
        {
            foreach (Graphic element in GetUIElements())
            {
                element.color = color;
            }
        }
    }
}
