/*
 * Describes one keyboard input event. Its kind is held in a private name that only the three
 * factory methods set, and the Is* methods test that name against the constants. NewInput and
 * TextChanged carry Text, while KeyboardHeightChanged carries only KeyboardHeight.
 */
namespace NativeInput.Core.Events
{
    public class NativeInputEvent
    {
        private const string NewInputEvent = "NewInput";
        private const string TextChangedEvent = "TextChanged";
        private const string KeyboardHeightChangedEvent = "KeyboardHeightChanged";

        public string Text;
        public float KeyboardHeight;
        /// <summary>
        /// Completed is true only for NewInput. TextChanged sets it to false, and
        /// KeyboardHeightChanged leaves it at the default false.
        /// </summary>
        public bool Completed;

        /// <summary>
        /// An instance built with new instead of a factory leaves this null, so every Is* check
        /// returns false for it.
        /// </summary>
        private string eventName;

        public static NativeInputEvent NewInput(string text)
        {
            return new NativeInputEvent {eventName = NativeInputEvent.NewInputEvent, Completed = true, Text = text};
        }

        /// <summary>
        /// Text stays null here, which is why the field subscriber in NativeInputFieldBase copies
        /// text only for TextChanged and NewInput events.
        /// </summary>
        public static NativeInputEvent KeyboardHeightChanged(float height)
        {
            return new NativeInputEvent
            {
                eventName = NativeInputEvent.KeyboardHeightChangedEvent,
                KeyboardHeight = height
            };
        }

        public static NativeInputEvent TextChanged(string text)
        {
            return new NativeInputEvent {eventName = NativeInputEvent.TextChangedEvent, Completed = false, Text = text};
        }

        public bool IsNewInput()
        {
            return NativeInputEvent.NewInputEvent.Equals(eventName);
        }

        public bool IsTextChanged()
        {
            return NativeInputEvent.TextChangedEvent.Equals(eventName);
        }

        public bool IsKeyboardHeightChanged()
        {
            return NativeInputEvent.KeyboardHeightChangedEvent.Equals(eventName);
        }

        public override string ToString()
        {
            return string.Format("Text: {0}, KeyboardHeight: {1}, Completed: {2}, EventName: {3}", Text,
                KeyboardHeight, Completed, eventName);
        }
    }
}
