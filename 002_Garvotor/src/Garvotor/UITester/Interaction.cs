/*
 * Extension methods that fake user input on UI elements for tests: a click goes through the event
 * system's pointer-click handler, text is added to an input field at once or one character at a
 * time through a yield instruction, and a toggle is flipped.
 */
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Garvotor.UITester {
    public static class Interaction {
        public static void FakePress(this IPointerClickHandler button) {
            ExecuteEvents.pointerClickHandler(button, new PointerEventData(EventSystem.current));
        }

        public static void FakeTextInput(this InputField inputField, string text) {
            // This appends to the field's current text rather than replacing it.
            inputField.text += text;
        }

        public static UnityEngine.CustomYieldInstruction FakeTemporizedTextInput(this InputField inputField, string text) {
            // The default pause between typed characters is 0.1 seconds.
            return new TemporizedTextInput(inputField, text, 0.1f);
        }

        public static UnityEngine.CustomYieldInstruction FakeTemporizedTextInput(this InputField inputField, string text, float interval) {
            return new TemporizedTextInput(inputField, text, interval);
        }

        public static void FakeToggle(this Toggle toggle) {
            toggle.isOn = !toggle.isOn;
        }
    }
}
