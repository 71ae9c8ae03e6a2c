// Stands in for the engine's UnityEngine.UI.VerticalLayoutGroup: stacks its children top to bottom.
namespace UnityEngine.UI
{
    public class VerticalLayoutGroup : LayoutGroup
    {
        [SerializeField]
        private float m_Spacing;
        [SerializeField]
        private bool m_ChildControlWidth = true;
        [SerializeField]
        private bool m_ChildControlHeight = true;
        [SerializeField]
        private bool m_ChildForceExpandWidth = true;

        public float spacing
        {
            get { return m_Spacing; }
            set { m_Spacing = value; }
        }

        public bool childControlWidth
        {
            get { return m_ChildControlWidth; }
            set { m_ChildControlWidth = value; }
        }

        public bool childControlHeight
        {
            get { return m_ChildControlHeight; }
            set { m_ChildControlHeight = value; }
        }

        public bool childForceExpandWidth
        {
            get { return m_ChildForceExpandWidth; }
            set { m_ChildForceExpandWidth = value; }
        }

        // A child's size along an axis: its layout size where the group controls it, else its own.
        float ChildSize(RectTransform child, int axis, bool preferred)
        {
            bool controlled = axis == 0 ? m_ChildControlWidth : m_ChildControlHeight;
            if (!controlled)
            {
                return axis == 0 ? child.rect.width : child.rect.height;
            }
            return preferred ? LayoutUtility.GetPreferredSize(child, axis) : LayoutUtility.GetMinSize(child, axis);
        }

        protected override float Needed(int axis, bool preferred)
        {
            var children = rectChildren;
            if (axis == 0)
            {
                float widest = 0f;
                foreach (RectTransform c in children)
                {
                    widest = Mathf.Max(widest, ChildSize(c, 0, preferred));
                }
                return padding.horizontal + widest;
            }
            float total = padding.vertical + m_Spacing * Mathf.Max(0, children.Count - 1);
            foreach (RectTransform c in children)
            {
                total += ChildSize(c, 1, preferred);
            }
            return total;
        }

        public override void SetLayout()
        {
            Rect r = rectTransform.rect;
            float y = StartOffset(1, Needed(1, true) - padding.vertical);
            foreach (RectTransform c in rectChildren)
            {
                float height = ChildSize(c, 1, true);
                float width = m_ChildControlWidth && m_ChildForceExpandWidth ? r.width - padding.horizontal : ChildSize(c, 0, true);
                Place(c, 0, StartOffset(0, width), width);
                Place(c, 1, y, height);
                y += height + m_Spacing;
            }
        }
    }
}
