// Stands in for UnityEngine.UI.Dropdown: its options and the chosen index, shown in the caption and raised by
// onValueChanged when it changes. A click opens its list, as Unity's does: "Dropdown List/Viewport/Content" holds an
// item toggle per option ("Item N: TEXT", on for the chosen one) whose click chooses that option and closes the list.
using System;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Dropdown : Selectable, IPointerClickHandler
    {
        [Serializable]
        public class OptionData
        {
            [SerializeField]
            private string m_Text;
            [SerializeField]
            private Sprite m_Image;

            public OptionData()
            {
            }

            public OptionData(string text)
            {
                m_Text = text;
            }

            public OptionData(Sprite image)
            {
                m_Image = image;
            }

            public OptionData(string text, Sprite image)
            {
                m_Text = text;
                m_Image = image;
            }

            public string text
            {
                get { return m_Text; }
                set { m_Text = value; }
            }

            public Sprite image
            {
                get { return m_Image; }
                set { m_Image = value; }
            }
        }

        [Serializable]
        public class DropdownEvent : UnityEvent<int>
        {
        }

        [SerializeField]
        private Text m_CaptionText;
        [SerializeField]
        private Image m_CaptionImage;
        [SerializeField]
        private List<OptionData> m_Options = new List<OptionData>();
        [SerializeField]
        private int m_Value;
        [SerializeField]
        private DropdownEvent m_OnValueChanged = new DropdownEvent();
        private GameObject m_Dropdown;

        public Text captionText
        {
            get { return m_CaptionText; }
            set { m_CaptionText = value; RefreshShownValue(); }
        }

        public Image captionImage
        {
            get { return m_CaptionImage; }
            set { m_CaptionImage = value; RefreshShownValue(); }
        }

        public List<OptionData> options
        {
            get { return m_Options; }
            set { m_Options = value; RefreshShownValue(); }
        }

        public DropdownEvent onValueChanged
        {
            get { return m_OnValueChanged; }
            set { m_OnValueChanged = value; }
        }

        public int value
        {
            get { return m_Value; }
            set { Set(value, true); }
        }

        public void SetValueWithoutNotify(int input)
        {
            Set(input, false);
        }

        public void AddOptions(List<OptionData> added)
        {
            m_Options.AddRange(added);
            RefreshShownValue();
        }

        public void AddOptions(List<string> added)
        {
            foreach (var text in added)
            {
                m_Options.Add(new OptionData(text));
            }
            RefreshShownValue();
        }

        public void ClearOptions()
        {
            m_Options.Clear();
            m_Value = 0;
            RefreshShownValue();
        }

        public void RefreshShownValue()
        {
            var shown = m_Value >= 0 && m_Value < m_Options.Count ? m_Options[m_Value] : new OptionData();
            if (m_CaptionText != null)
            {
                m_CaptionText.text = shown.text ?? string.Empty;
            }
            if (m_CaptionImage != null)
            {
                m_CaptionImage.sprite = shown.image;
                m_CaptionImage.enabled = shown.image != null;
            }
        }

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            Show();
        }

        public void Show()
        {
            if (!IsActive() || !IsInteractable() || m_Dropdown != null)
            {
                return;
            }
            // No blocker is made here, so a click outside the list leaves it open. Unity puts a
            // full-screen blocker under its list, and a click on it hides the list.
            m_Dropdown = new GameObject("Dropdown List");
            m_Dropdown.transform.SetParent(transform, false);
            var viewport = new GameObject("Viewport");
            viewport.transform.SetParent(m_Dropdown.transform, false);
            var content = new GameObject("Content");
            content.transform.SetParent(viewport.transform, false);
            for (var i = 0; i < m_Options.Count; i++)
            {
                var item = new GameObject("Item " + i + ": " + m_Options[i].text);
                item.transform.SetParent(content.transform, false);
                var toggle = item.AddComponent<Toggle>();
                toggle.SetIsOnWithoutNotify(i == m_Value);
                var index = i;
                toggle.onValueChanged.AddListener(on =>
                {
                    value = index;
                    Hide();
                });
            }
        }

        public void Hide()
        {
            if (m_Dropdown != null)
            {
                // The list is destroyed at once in this stub. Unity fades it out and destroys it
                // after a short delay.
                Destroy(m_Dropdown);
                m_Dropdown = null;
            }
        }

        protected override void OnDisable()
        {
            Hide();
            base.OnDisable();
        }

        private void Set(int input, bool notify)
        {
            var index = m_Options.Count == 0 ? 0 : Mathf.Clamp(input, 0, m_Options.Count - 1);
            if (m_Value == index)
            {
                return;
            }
            m_Value = index;
            RefreshShownValue();
            if (notify)
            {
                m_OnValueChanged.Invoke(index);
            }
        }
    }
}
