/*
 * Tells listeners that a field opened the keyboard. It carries the field and the event stream
 * returned for that opening. OpenKeyboard is the only kind, and IsOpenKeyboard is its check.
 */
using NativeInput.Core.InputFields;
using UniRx;

namespace NativeInput.Core.Events
{
    public class NativeInputFieldEvent
    {
        public IInputField InputField;
        public IObservable<NativeInputEvent> EventsObservable;

        private const string OpenKeyboardEvent = "OpenKeyboard";

        private string eventName;

        public static NativeInputFieldEvent OpenKeyboard(IInputField inputField,
            IObservable<NativeInputEvent> eventsObservable)
        {
            // EventsObservable is the same stream that the field itself subscribed to, so
            // listeners see the same text and height events.
            return new NativeInputFieldEvent
            {
                eventName = NativeInputFieldEvent.OpenKeyboardEvent,
                InputField = inputField,
                EventsObservable = eventsObservable
            };
        }

        public bool IsOpenKeyboard()
        {
            return OpenKeyboardEvent.Equals(eventName);
        }
    }
}
