// Stands in for TextMesh Pro's TMP_InputField: the text typed (cut to characterLimit), raising onValueChanged
// when it changes and onEndEdit when typing ends. The Player's "type" command stands for the keyboard.
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace TMPro
{
    /// <summary>
    /// Keeps the text, cut to a positive characterLimit, copies it into textComponent and raises
    /// onValueChanged only on a real change made without SetTextWithoutNotify; nothing is drawn.
    /// </summary>
    public class TMP_InputField : Selectable
    {
        [Serializable]
        public class OnChangeEvent : UnityEvent<string>
        {
        }

        [Serializable]
        public class SubmitEvent : UnityEvent<string>
        {
        }

        [SerializeField]
        private string m_Text = string.Empty;
        [SerializeField]
        private int m_CharacterLimit;
        [SerializeField]
        private TMP_Text m_TextComponent;
        [SerializeField]
        private OnChangeEvent m_OnValueChanged = new OnChangeEvent();
        [SerializeField]
        private SubmitEvent m_OnEndEdit = new SubmitEvent();

        public OnChangeEvent onValueChanged
        {
            get { return m_OnValueChanged; }
            set { m_OnValueChanged = value; }
        }

        public SubmitEvent onEndEdit
        {
            get { return m_OnEndEdit; }
            set { m_OnEndEdit = value; }
        }

        public string text
        {
            get { return m_Text; }
            set { Set(value, true); }
        }

        public int characterLimit
        {
            get { return m_CharacterLimit; }
            set { m_CharacterLimit = Math.Max(0, value); Set(m_Text, true); }
        }

        public TMP_Text textComponent
        {
            get { return m_TextComponent; }
            set { m_TextComponent = value; }
        }

        public bool readOnly { get; set; }

        public bool isFocused { get; private set; }

        public void SetTextWithoutNotify(string input)
        {
            Set(input, false);
        }

        public void ActivateInputField()
        {
            // Focus comes at once here; TextMesh Pro activates the field on its next update.
            isFocused = true;
        }

        public void DeactivateInputField()
        {
            isFocused = false;
        }

        private void Set(string input, bool notify)
        {
            var value = input ?? string.Empty;
            if (m_CharacterLimit > 0 && value.Length > m_CharacterLimit)
            {
                value = value.Substring(0, m_CharacterLimit);
            }
            if (m_Text == value)
            {
                return;
            }
            m_Text = value;
            if (m_TextComponent != null)
            {
                m_TextComponent.text = value;
            }
            if (notify)
            {
                m_OnValueChanged.Invoke(value);
            }
        }
    }
}
