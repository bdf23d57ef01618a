/*
 * Shows a tooltip at a pointer position and returns an observable of the TooltipModeSelected value
 * chosen; Hide closes it.
 */
using Garvotor.Sylania.Social.UnityDelivery;
using UniRx;
using UnityEngine;

namespace Garvotor.Sylania.Social.Presentation
{
    public interface SocialMatchTooltipWidget
    {
        IObservable<TooltipModeSelected> Show(Vector2 pointerPosition);
        void Hide();
    }
}
