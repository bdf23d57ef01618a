/*
 * Adapts a Unity UI InputField to the NativeInputFieldBase contract. The text, end-edit listener,
 * activation and Selectable calls all pass through to that component.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace NativeInput.Core.InputFields
{
    /// <summary>
    /// RequireComponent ensures that an InputField exists, so the GetComponent in Awake finds one.
    /// </summary>
    [RequireComponent(typeof(InputField))]
    public class NativeInputField : NativeInputFieldBase
    {
        private InputField inputField;

        protected override void Awake()
        {
            // base.Awake runs first and builds the click-catching hit area. After that, the
            // InputField is cached for every member below.
            base.Awake();
            inputField = GetComponent<InputField>();
        }

        public override string text
        {
            get { return inputField.text; }
            set { inputField.text = value; }
        }

        public override void OnEndEditListener(UnityAction<string> action)
        {
            // Each call adds a listener without removing earlier ones, so calling it twice makes
            // the action run twice per end edit.
            inputField.onEndEdit.AddListener(action);
        }

        public override void ActivateInputField()
        {
            inputField.ActivateInputField();
        }

        public override Selectable GetInput()
        {
            return inputField;
        }
    }
}
