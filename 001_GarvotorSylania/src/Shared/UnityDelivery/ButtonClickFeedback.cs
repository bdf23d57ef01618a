/*
 * Applies ClickFeedback to a Button: every click vibrates and then plays the sound, and the button
 * can shrink only while it is enabled, interactable and not already tweening.
 */
using Functional.Maybe;
using UnityEngine.UI;

namespace Garvotor.Sylania.Shared.UnityDelivery
{
    [UnityEngine.RequireComponent(typeof(Button))]
    public class ButtonClickFeedback : ClickFeedback
    {
        private Button button;

        private void Start()
        {
            button = GetComponent<Button>();
            // Vibrate is added before PlaySound, so on each click the vibration runs first.
            button.ToMaybe().Do(btn => btn.onClick.AddListener(Vibrate));
            button.ToMaybe().Do(btn => btn.onClick.AddListener(PlaySound));
        }

        protected override bool IsPressable()
        {
            return button != null && button.enabled && button.IsInteractable() && isTweening == false;
        }
    }
}
