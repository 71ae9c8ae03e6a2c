// Stands in for the engine's UnityEngine.UI.Scrollbar: a position from 0 to 1; setting it calls onValueChanged.
using System;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    /// <summary>
    /// Unlike Unity's Scrollbar, this one cannot be dragged and has no size, steps or direction;
    /// only code that sets value moves it.
    /// </summary>
    public class Scrollbar : Selectable
    {
        [Serializable]
        public class ScrollEvent : UnityEvent<float>
        {
        }

        [SerializeField]
        private float m_Value;
        [SerializeField]
        private ScrollEvent m_OnValueChanged = new ScrollEvent();

        public ScrollEvent onValueChanged
        {
            get { return m_OnValueChanged; }
            set { m_OnValueChanged = value; }
        }

        public float value
        {
            get { return m_Value; }
            set
            {
                float v = Mathf.Clamp01(value);
                if (m_Value != v)
                {
                    m_Value = v;
                    m_OnValueChanged.Invoke(v);
                }
            }
        }
    }
}
