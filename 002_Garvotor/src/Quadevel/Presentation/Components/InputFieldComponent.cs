/*
 * Wraps a Unity InputField that carries a NativeInputField, turning native keyboard events into
 * OnNewInput and OnTextChanged streams and resizing content so it stays above the keyboard.
 * Keyboard-height changes go through FitToKeyboard into ContentSizeHelper. An optional close
 * button starts hidden, is shown while the text is non-empty, and on tap clears the text and hides
 * the keyboard.
 */
using System;
using Quadevel.Core.Utils;
using Quadevel.Core.Utils.Extensions;
using Quadevel.Presentation.Helpers;
using Functional.Maybe;
using NativeInput.Core.Events;
using NativeInput.Core.InputFields;
using UniRx;
using UniRx.Triggers;
using UnityEngine;
using UnityEngine.UI;

namespace Quadevel.Presentation.Components
{
    public class InputFieldComponent
    {
        private readonly ContentSizeHelper contentSizeHelper;
        private readonly InputField inputField;
        private readonly Text placeholderLabel;
        /// <summary>
        /// The close button; Nothing when the component is built through Create.
        /// </summary>
        private readonly Maybe<GameObject> closeInput;

        /// <summary>
        /// The last height reported by the native keyboard, before division by the canvas scale
        /// factor; zero or less reserves no keyboard space.
        /// </summary>
        private float keyboardHeight;

        private IDisposable nativeInputSubcription;
        private readonly NativeInputField nativeTmpInputField;

        public readonly Subject<string> OnTextChanged = new Subject<string>();
        public readonly Subject<string> OnNewInput = new Subject<string>();

        private InputFieldComponent(
            ContentSizeHelper contentSizeHelper, 
            InputField inputField, 
            Maybe<GameObject> closeInput
        )
        {
            this.contentSizeHelper = contentSizeHelper;
            this.closeInput = closeInput;

            this.inputField = inputField;
            placeholderLabel = inputField.GetPlaceHolder();
            // The field starts empty, whatever text it held before.
            inputField.text = string.Empty;

            nativeTmpInputField = inputField.gameObject.GetComponent<NativeInputField>();

            // Only events from opened keyboard sessions are flattened in; HideKeyboard disposes
            // this subscription and creates a new one for later keyboard sessions.
            nativeInputSubcription = SubscribeToNativeInput();

            // A tap clears the field, emits an empty OnTextChanged, which also hides the button,
            // and then closes the keyboard.
            closeInput.Do(input =>
            {
                input
                    .GetComponentInChildren<HitArea>()
                    .OnTapDown += () =>
                    {
                        inputField.text = string.Empty;
                        TextChanged(string.Empty);
                        HideKeyboard();
                    };
                
                input.SetActive(false);
            });
            
        }

        /// <summary>
        /// Returns the raw native event stream, without the open-keyboard filter used internally.
        /// </summary>
        public UniRx.IObservable<NativeInputFieldEvent> GetObservable()
        {
            return nativeTmpInputField.GetObservable();
        }

        public static InputFieldComponent CreateWithCloseButton(ContentSizeHelper contentSizeHelper,  InputField inputField, Maybe<GameObject> closeButton)
        {
            return new InputFieldComponent(contentSizeHelper, inputField, closeButton);
        }
        
        public static InputFieldComponent Create(ContentSizeHelper contentSizeHelper, InputField inputField)
        {
            return new InputFieldComponent(contentSizeHelper, inputField, Maybe<GameObject>.Nothing);
        }

        public void SetDefaultMessage(string value)
        {
            placeholderLabel.text = value;
        }

        /// <summary>
        /// Sets the field directly; this method emits no OnTextChanged.
        /// </summary>
        public void SetText(string value)
        {
            inputField.text = value;
        }

        /// <summary>
        /// Converts the keyboard height into a content height in canvas units. Example:
        /// keyboardHeight 600, bottom offset 100 and scaleFactor 2 give (600-100)/2 = 250, plus an
        /// original Y offset of, say, 20, for 270. With no keyboard only the original offset is
        /// used; the int casts drop fractions.
        /// </summary>
        private void FitToKeyboard()
        {
            var value = 0;
            if (keyboardHeight > 0)
            {
                var offset = CalculateBottomOffset();
                value = (int) ((keyboardHeight - offset) / QuadeVelCanvas.GetCanvas().scaleFactor);
            }

            value += (int) QuadeVelCanvas.GetOriginalOffsetY();
            contentSizeHelper.SetHeight(value);
        }

        /// <summary>
        /// Measures the gap between the canvas's top edge and the last sibling's top edge,
        /// multiplied by the scale factor so it matches keyboardHeight's units before FitToKeyboard
        /// subtracts it.
        /// </summary>
        private static float CalculateBottomOffset()
        {
            var rect = QuadeVelCanvas.GetLastSibling().GetComponent<RectTransform>().rect;

            var canvasYMax = ((RectTransform) QuadeVelCanvas.GetCanvas().transform).rect.yMax;
            var bottomOffset = canvasYMax - rect.yMax;

            return bottomOffset * QuadeVelCanvas.GetCanvas().scaleFactor;
        }

        /// <summary>
        /// Each event is checked for new input, then text change, then keyboard height; any other
        /// kind of event is ignored.
        /// </summary>
        private IDisposable SubscribeToNativeInput()
        {
            return nativeTmpInputField
                .GetObservable()
                .Where(e => e.IsOpenKeyboard())
                .SelectMany(e => e.EventsObservable)
                .Subscribe(nativeInputEvent =>
                {
                    if (nativeInputEvent.IsNewInput())
                    {
                        NewInput(nativeInputEvent.Text);
                    }
                    else if (nativeInputEvent.IsTextChanged())
                    {
                        TextChanged(nativeInputEvent.Text);
                    }
                    else if (nativeInputEvent.IsKeyboardHeightChanged())
                    {
                        keyboardHeight = nativeInputEvent.KeyboardHeight;
                        FitToKeyboard();
                    }
                });
        }

        /// <summary>
        /// The field is set to null after disposal, so a second call returns early.
        /// </summary>
        private void DisposeSubscription()
        {
            if (nativeInputSubcription == null)
            {
                return;
            }

            nativeInputSubcription.Dispose();
            nativeInputSubcription = null;
        }

        private void NewInput(string text)
        {
            OnNewInput.OnNext(text);
        }

        private void TextChanged(string text)
        {
            OnTextChanged.OnNext(text);
            
            // The close button is visible exactly while the text is non-empty.
            closeInput.Do(input =>
            {
                input.SetActive(!string.IsNullOrEmpty(text));
            });
        }

        /// <summary>
        /// Restores the full-screen size before closing the keyboard and renews the keyboard event
        /// subscription.
        /// </summary>
        public void HideKeyboard()
        {
            contentSizeHelper.SetFullScreen();
            CloseNativeKeyboard();
            
            closeInput.Do(input =>
            {
                input.SetActive(false);
            });
        }

        /// <summary>
        /// Because the subscription is disposed before CloseKeyboard, events raised by the close on
        /// the old session are not handled; the fresh subscription then waits for the next keyboard
        /// opening.
        /// </summary>
        private void CloseNativeKeyboard()
        {
            DisposeSubscription();
            nativeTmpInputField.CloseKeyboard();
            nativeInputSubcription = SubscribeToNativeInput();
        }
    }
}
