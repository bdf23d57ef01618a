/*
 * Applies ClickFeedback to a Toggle: each pointer click on the toggle vibrates and then plays the
 * sound, and the toggle can shrink only while it is enabled, interactable and not already
 * tweening.
 */
using UniRx;
using UniRx.Triggers;
using UnityEngine.UI;

namespace Garvotor.Sylania.Shared.UnityDelivery
{
    [UnityEngine.RequireComponent(typeof(Toggle))]
    public class ToggleClickFeedback : ClickFeedback
    {
        private Toggle toggle;

        private void Start()
        {
            toggle = GetComponent<Toggle>();

            toggle.OnPointerClickAsObservable()
                .Do(_ => Vibrate())
                .Do(_ => PlaySound())
                .Subscribe();
        }

        protected override bool IsPressable()
        {
            // Reads the field assigned in Start, so it relies on Start having run before the first
            // press.
            return toggle.enabled && toggle.IsInteractable() && isTweening == false;
        }
    }
}
