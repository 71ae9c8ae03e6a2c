// Stands in for the engine's UnityEngine.UI.Toggle: an on/off control. Setting isOn calls onValueChanged when it
// changes; in a group, turning one on turns the others off. A click flips it.
using System;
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
        private ToggleGroup m_Group;
        [SerializeField]
        private ToggleEvent m_OnValueChanged = new ToggleEvent();

        public ToggleEvent onValueChanged
        {
            get { return m_OnValueChanged; }
            set { m_OnValueChanged = value; }
        }

        public bool isOn
        {
            get { return m_IsOn; }
            set { Set(value); }
        }

        public ToggleGroup group
        {
            get { return m_Group; }
            // Only stores the group; Unity's Toggle also unregisters from the old group and
            // registers with the new one when active.
            set
            {
                m_Group = value;
                if (value != null && m_IsOn && IsActive())
                {
                    value.NotifyToggleOn(this);
                }
            }
        }

        /// <summary>
        /// Unlike Unity's Toggle, no transition effect is played when the value changes.
        /// </summary>
        void Set(bool value)
        {
            if (m_IsOn == value)
            {
                return;
            }
            m_IsOn = value;
            if (m_Group != null && m_Group.isActiveAndEnabled && IsActive())
            {
                if (m_IsOn || (!m_Group.AnyTogglesOn() && !m_Group.allowSwitchOff))
                {
                    m_IsOn = true;
                    m_Group.NotifyToggleOn(this);
                }
            }
            m_OnValueChanged.Invoke(m_IsOn);
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            if (m_Group != null && m_IsOn)
            {
                m_Group.NotifyToggleOn(this);
            }
        }

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (eventData.button == PointerEventData.InputButton.Left && IsActive() && IsInteractable())
            {
                isOn = !isOn;
            }
        }
    }
}
