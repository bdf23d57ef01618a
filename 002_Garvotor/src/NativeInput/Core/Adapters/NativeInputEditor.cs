/*
 * Imitates the native keyboard outside Android. Open attaches a NativeInputEditorComponent to the
 * field and wires its submit and text-change events into a subject of NativeInputEvent. It also
 * makes the component report a keyboard height once, on its next Update. NativeInputManager reads
 * that subject through GetObserbable and calls Dispose before each Open and Close.
 */
using NativeInput.Core.Events;
using NativeInput.Core.InputFields;
using UniRx;
using UnityEngine;

namespace NativeInput.Core.Adapters
{
    public class NativeInputEditor : INativeInput
    {
        private Subject<NativeInputEvent> subject = new Subject<NativeInputEvent>();

        public void Open(IInputField inputField)
        {
            NativeInputEditorComponent component = inputField.gameObject.GetComponent<NativeInputEditorComponent>();
            // Handlers are attached only when the component is first added, so repeated Opens on
            // one field don't stack duplicate subscriptions. They call OnEvent, which reads the
            // current subject field, so they keep working after Dispose replaces it.
            if (component == null)
            {
                component = inputField.gameObject.AddComponent<NativeInputEditorComponent>();
                component.OnSubmit += (o, args) => OnEvent(NativeInputEvent.NewInput(args.Text));
                component.OnTextChanged += (o, args) => OnEvent(NativeInputEvent.TextChanged(args.Text));
            }

            // This is assigned, not added, on every Open. The component runs it once and clears
            // it, so each Open yields exactly one height event equal to half the screen, e.g. 960
            // for a 1920-pixel-high screen.
            component.OnKeyboardHeightChanged = () =>
            {
                var height = Screen.height * 0.5f;
                OnEvent(NativeInputEvent.KeyboardHeightChanged(height));
            };

            inputField.ActivateInputField();
        }

        public void Close()
        {
        }


        public IObservable<NativeInputEvent> GetObserbable()
        {
            return subject;
        }

        public void OnEvent(NativeInputEvent nativeInputEvent)
        {
            subject.OnNext(nativeInputEvent);
        }

        /// <summary>
        /// Completes the old subject so existing subscribers end, then installs a fresh one so
        /// observers from the next Open get only that session's events.
        /// </summary>
        public void Dispose()
        {
            subject.OnCompleted();
            subject.Dispose();
            subject = new Subject<NativeInputEvent>();
        }
    }
}
