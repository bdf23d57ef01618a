/*
 * A yield instruction that types text into an InputField one character at a time. Unity polls
 * keepWaiting each frame, and the wait ends once no characters remain.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Garvotor.UITester {
    public class TemporizedTextInput : CustomYieldInstruction {

        private InputField inputField;
        private string text;
        private float interval;
        private float current;

        public TemporizedTextInput(InputField inputField, string text, float interval) {
            this.inputField = inputField;
            this.text = text;
            // A zero or negative interval falls back to 0.1 seconds.
            this.interval = interval <= 0 ? 0.1f : interval;
            this.current = 0f;
        }

        public override bool keepWaiting {
            get {
                // With interval 0.1 and frames of 0.03 seconds, current goes 0.03, 0.06, 0.09,
                // 0.12, and the fifth poll types a character. Empty text ends the wait on the
                // first poll without typing.
                if (current > interval) {
                    inputField.text = inputField.text + text[0];
                    text = text.Substring(1);
                    current = 0f;
                } else {
                    current += Time.deltaTime;
                }
                return text != string.Empty;
            }
        }
    }
}
