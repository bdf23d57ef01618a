using System;
using NativeInput.Core.InputFields;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace NativeInput.Core.Adapters
{
    public class NativeInputEditorComponent : MonoBehaviour
    {
        private IInputField inputField;

        public event EventHandler<NativeInputEditorEventArgs> OnSubmit;
        public event EventHandler<NativeInputEditorEventArgs> OnTextChanged;
        public Action OnKeyboardHeightChanged;

        private string lastChange = string.Empty;

        private void Awake()
        {
            // The GameObject must also carry an IInputField. AddComponent runs Awake at once, so
            // this lookup and the end-edit hook are in place before NativeInputEditor attaches its
            // handlers.
            inputField = GetComponent<IInputField>();
            inputField.OnEndEditListener(_ =>
            {
                OnSubmit?.Invoke(this, new NativeInputEditorEventArgs(inputField.text));
            });
        }

        private void Update()
        {
            // The text is polled every frame, and an event fires only on a difference. Because
            // lastChange starts empty, the first frame with non-empty text fires once. Nothing is
            // tracked while no handler is attached.
            if (OnTextChanged != null && lastChange != inputField.text)
            {
                lastChange = inputField.text;
                OnTextChanged(this, new NativeInputEditorEventArgs(inputField.text));
            }

            // The callback is cleared right after it runs, so each assignment fires at most once,
            // on the first Update after it is set.
            if (OnKeyboardHeightChanged != null)
            {
                OnKeyboardHeightChanged();
                OnKeyboardHeightChanged = null;
            }
        }

        public class NativeInputEditorEventArgs : EventArgs
        {
            public NativeInputEditorEventArgs(string text)
            {
                Text = text;
            }

            public string Text { get; private set; }
        }
    }
}
