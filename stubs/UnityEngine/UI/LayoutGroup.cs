// Stands in for the engine's UnityEngine.UI.LayoutGroup: places its active child rectangles (padding, alignment),
// reports its size from theirs, and lays them out again each frame as the engine does when they change.
using System.Collections.Generic;
using System.Linq;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    public abstract class LayoutGroup : UIBehaviour, ILayoutElement
    {
        [SerializeField]
        private RectOffset m_Padding = new RectOffset();
        [SerializeField]
        private TextAnchor m_ChildAlignment = TextAnchor.UpperLeft;

        public RectOffset padding
        {
            get { return m_Padding; }
            set { m_Padding = value; }
        }

        public TextAnchor childAlignment
        {
            get { return m_ChildAlignment; }
            set { m_ChildAlignment = value; }
        }

        protected RectTransform rectTransform
        {
            get { return transform as RectTransform; }
        }

        protected List<RectTransform> rectChildren
        {
            get
            {
                var list = new List<RectTransform>();
                foreach (Transform t in transform)
                {
                    if (t is RectTransform r && t.gameObject.activeInHierarchy)
                    {
                        list.Add(r);
                    }
                }
                return list;
            }
        }

        // The size the children need along an axis, padding included.
        protected abstract float Needed(int axis, bool preferred);

        // Sizes and places the children in this rectangle.
        public abstract void SetLayout();

        public float minWidth
        {
            get { return Needed(0, false); }
        }

        public float preferredWidth
        {
            get { return Needed(0, true); }
        }

        public float minHeight
        {
            get { return Needed(1, false); }
        }

        public float preferredHeight
        {
            get { return Needed(1, true); }
        }

        // Where content of this size starts along an axis (0 = x from the left, 1 = y from the top) for the alignment.
        protected float StartOffset(int axis, float contentSize)
        {
            Rect r = rectTransform.rect;
            float space = (axis == 0 ? r.width - padding.horizontal : r.height - padding.vertical) - contentSize;
            int step = axis == 0 ? (int)m_ChildAlignment % 3 : (int)m_ChildAlignment / 3;
            return (axis == 0 ? padding.left : padding.top) + space * step * 0.5f;
        }

        // Places a child at a distance from the top-left corner with a size, anchored to that corner.
        protected static void Place(RectTransform child, int axis, float pos, float size)
        {
            child.SetInsetAndSizeFromParentEdge(axis == 0 ? RectTransform.Edge.Left : RectTransform.Edge.Top, pos, size);
        }

        protected virtual void LateUpdate()
        {
            SetLayout();
        }
    }
}
