// Stands in for the engine's UnityEngine.UI.Dropdown: a list of options and the chosen index, shown in the caption.
// Setting value calls onValueChanged when it changes; a click opens the list (not drawn) as a child "Dropdown List" with
// a button "Item <n>: <text>" for each option, whose click picks that option and closes the list.
using System;
using System.Collections.Generic;
using System.Linq;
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

            public OptionData()
            {
            }

            public OptionData(string text)
            {
                m_Text = text;
            }

            public string text
            {
                get { return m_Text; }
                set { m_Text = value; }
            }
        }

        [Serializable]
        public class DropdownEvent : UnityEvent<int>
        {
        }

        [SerializeField]
        private Text m_CaptionText;
        [SerializeField]
        private int m_Value;
        [SerializeField]
        private List<OptionData> m_Options = new List<OptionData>();
        [SerializeField]
        private DropdownEvent m_OnValueChanged = new DropdownEvent();

        /// <summary>
        /// Unity's captionText can also be set; here it is read-only.
        /// </summary>
        public Text captionText
        {
            get { return Part(ref m_CaptionText, "Label"); }
        }

        public List<OptionData> options
        {
            get { return m_Options; }
            set
            {
                m_Options = value;
                RefreshShownValue();
            }
        }

        public DropdownEvent onValueChanged
        {
            get { return m_OnValueChanged; }
            set { m_OnValueChanged = value; }
        }

        public int value
        {
            get { return m_Value; }
            set
            {
                if (value == m_Value || m_Options.Count == 0)
                {
                    return;
                }
                m_Value = Mathf.Clamp(value, 0, m_Options.Count - 1);
                RefreshShownValue();
                m_OnValueChanged.Invoke(m_Value);
            }
        }

        void RefreshShownValue()
        {
            captionText.text = m_Options.Count > 0 ? m_Options[Mathf.Clamp(m_Value, 0, m_Options.Count - 1)].text ?? "" : "";
        }

        public void AddOptions(List<OptionData> options)
        {
            m_Options.AddRange(options);
            RefreshShownValue();
        }

        public void AddOptions(List<string> options)
        {
            AddOptions(options.Select(s => new OptionData(s)).ToList());
        }

        /// <summary>
        /// Unity's Dropdown builds its list from a template, with a toggle for each item and a
        /// blocker behind it; this stub makes bare named objects with a button each, and a second
        /// click on the dropdown removes the list.
        /// </summary>
        public void OnPointerClick(PointerEventData eventData)
        {
            Transform shown = transform.Find("Dropdown List");
            if (shown != null || !interactable)
            {
                if (shown != null)
                {
                    Destroy(shown.gameObject);
                }
                return;
            }
            GameObject list = new GameObject("Dropdown List", typeof(RectTransform));
            list.transform.SetParent(transform, false);
            for (int i = 0; i < m_Options.Count; i++)
            {
                int index = i;
                GameObject item = new GameObject("Item " + i + ": " + m_Options[i].text, typeof(RectTransform), typeof(Button));
                item.transform.SetParent(list.transform, false);
                item.GetComponent<Button>().onClick.AddListener(() =>
                {
                    value = index;
                    Destroy(list);
                });
            }
        }

        public void ClearOptions()
        {
            m_Options.Clear();
            m_Value = 0;
            RefreshShownValue();
        }
    }
}
