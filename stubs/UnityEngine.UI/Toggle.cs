// Stands in for UnityEngine.UI.Toggle and ToggleGroup: a click flips isOn, and a change raises onValueChanged;
// in a group that allows no empty choice, turning one on turns the others off and the last one stays on.
using System;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Toggle : Selectable, IPointerClickHandler
    {
        [Serializable]
        public class ToggleEvent : UnityEvent<bool>
        {
        }

        [SerializeField]
        private bool m_IsOn;
        [SerializeField]
        private ToggleGroup m_Group;
        [SerializeField]
        private ToggleEvent m_OnValueChanged = new ToggleEvent();

        public Graphic graphic;

        public ToggleEvent onValueChanged
        {
            get { return m_OnValueChanged; }
            set { m_OnValueChanged = value; }
        }

        public bool isOn
        {
            get { return m_IsOn; }
            set { Set(value, true); }
        }

        public ToggleGroup group
        {
            get { return m_Group; }
            set
            {
                if (m_Group != null)
                {
                    m_Group.UnregisterToggle(this);
                }
                m_Group = value;
                if (m_Group != null && IsActive())
                {
                    m_Group.RegisterToggle(this);
                    if (m_IsOn)
                    {
                        m_Group.NotifyToggleOn(this);
                    }
                }
            }
        }

        public void SetIsOnWithoutNotify(bool value)
        {
            Set(value, false);
        }

        /// <summary>
        /// Any pointer button flips the toggle here, while Unity's Toggle reacts only to the left
        /// button.
        /// </summary>
        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (IsActive() && IsInteractable())
            {
                isOn = !isOn;
            }
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            if (m_Group != null)
            {
                m_Group.RegisterToggle(this);
                if (m_IsOn)
                {
                    m_Group.NotifyToggleOn(this);
                }
            }
        }

        protected override void OnDisable()
        {
            if (m_Group != null)
            {
                m_Group.UnregisterToggle(this);
            }
            base.OnDisable();
        }

        private void Set(bool value, bool notify)
        {
            if (m_IsOn == value)
            {
                return;
            }
            // Here, turning off the last toggle that is on, in a group that does not allow
            // switching off, is dropped without a callback. Unity instead keeps the toggle on and
            // still raises onValueChanged with true when notify is set.
            if (!value && m_Group != null && IsActive() && !m_Group.allowSwitchOff && !m_Group.AnyOtherTogglesOn(this))
            {
                return;
            }
            m_IsOn = value;
            if (graphic != null)
            {
                // Unity fades the graphic's alpha instead of switching its GameObject on and off.
                graphic.gameObject.SetActive(value);
            }
            if (value && m_Group != null && IsActive())
            {
                m_Group.NotifyToggleOn(this);
            }
            if (notify)
            {
                m_OnValueChanged.Invoke(value);
            }
        }
    }

    public class ToggleGroup : UIBehaviour
    {
        [NonSerialized]
        private readonly List<Toggle> toggles = new List<Toggle>();

        [SerializeField]
        private bool m_AllowSwitchOff;

        public bool allowSwitchOff
        {
            get { return m_AllowSwitchOff; }
            set { m_AllowSwitchOff = value; }
        }

        public bool AnyTogglesOn()
        {
            return toggles.Exists(toggle => toggle.isOn);
        }

        public IEnumerable<Toggle> ActiveToggles()
        {
            return toggles.FindAll(toggle => toggle.isOn);
        }

        public void SetAllTogglesOff()
        {
            var wasAllowed = m_AllowSwitchOff;
            m_AllowSwitchOff = true;
            foreach (var toggle in toggles.ToArray())
            {
                toggle.isOn = false;
            }
            m_AllowSwitchOff = wasAllowed;
        }

        public void RegisterToggle(Toggle toggle)
        {
            if (!toggles.Contains(toggle))
            {
                toggles.Add(toggle);
            }
        }

        public void UnregisterToggle(Toggle toggle)
        {
            toggles.Remove(toggle);
        }

        public void NotifyToggleOn(Toggle toggle)
        {
            // Unlike Unity, this stub does not check that the toggle belongs to this group.
            foreach (var other in toggles.ToArray())
            {
                if (other != toggle)
                {
                    other.isOn = false;
                }
            }
        }

        internal bool AnyOtherTogglesOn(Toggle toggle)
        {
            return toggles.Exists(other => other != toggle && other.isOn);
        }
    }
}
