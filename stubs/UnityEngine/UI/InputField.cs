// Stands in for the engine's UnityEngine.UI.InputField: holds its text and shows it in its text component. Setting
// text calls onValueChanged; selecting the field focuses it, and losing focus ends the edit (onEndEdit). Keyboard
// typing is left to code setting text.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class InputField : Selectable, IPointerClickHandler
    {
        [Serializable]
        public class SubmitEvent : UnityEvent<string>
        {
        }

        [Serializable]
        public class OnChangeEvent : UnityEvent<string>
        {
        }

        [SerializeField]
        private Text m_TextComponent;
        [SerializeField]
        private Text m_Placeholder;
        [SerializeField]
        private string m_Text = string.Empty;
        [SerializeField]
        private SubmitEvent m_OnEndEdit = new SubmitEvent();
        [SerializeField]
        private OnChangeEvent m_OnValueChanged = new OnChangeEvent();
        private bool m_HasFocus;

        public SubmitEvent onEndEdit
        {
            get { return m_OnEndEdit; }
            set { m_OnEndEdit = value; }
        }

        public OnChangeEvent onValueChanged
        {
            get { return m_OnValueChanged; }
            set { m_OnValueChanged = value; }
        }

        public Graphic placeholder
        {
            get { return Part(ref m_Placeholder, "Placeholder"); }
            set { m_Placeholder = value as Text; }
        }

        public TouchScreenKeyboardType keyboardType { get; set; }

        public string text
        {
            get { return m_Text; }
            set
            {
                // Unity also cuts the text to characterLimit and checks it against the content
                // type; this stub stores any text as given, with only null made empty.
                value = value ?? string.Empty;
                if (m_Text == value)
                {
                    return;
                }
                m_Text = value;
                Part(ref m_TextComponent, "Text").text = value;
                placeholder.enabled = value.Length == 0;
                m_OnValueChanged.Invoke(value);
            }
        }

        public bool isFocused
        {
            get { return m_HasFocus; }
        }

        /// <summary>
        /// Unity turns focus on at the next LateUpdate; this stub sets isFocused at once.
        /// </summary>
        public void ActivateInputField()
        {
            if (IsActive() && IsInteractable())
            {
                m_HasFocus = true;
            }
        }

        /// <summary>
        /// Unity's DeactivateInputField is public; here it is private.
        /// </summary>
        void DeactivateInputField()
        {
            if (m_HasFocus)
            {
                m_HasFocus = false;
                m_OnEndEdit.Invoke(m_Text);
            }
        }

        public override void OnSelect(BaseEventData eventData)
        {
            base.OnSelect(eventData);
            ActivateInputField();
        }

        public override void OnDeselect(BaseEventData eventData)
        {
            DeactivateInputField();
            base.OnDeselect(eventData);
        }

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (eventData.button == PointerEventData.InputButton.Left)
            {
                ActivateInputField();
            }
        }

        protected override void OnDisable()
        {
            DeactivateInputField();
            base.OnDisable();
        }
    }
}
