// Stands in for the engine's UnityEngine.UI.LayoutGroup: places its active child rectangles inside its padding from
// the top left, reports its size from theirs, and lays them out again each frame as the engine does when they change.
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    public abstract class LayoutGroup : UIBehaviour, ILayoutElement
    {
        [SerializeField]
        private RectOffset m_Padding = new RectOffset();

        public RectOffset padding
        {
            get { return m_Padding; }
            set { m_Padding = value; }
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

        // The size the children need along an axis (0 = width, 1 = height), padding included.
        protected abstract float Needed(int axis);

        // Sizes and places the children in this rectangle.
        public abstract void SetLayout();

        public float minWidth
        {
            get { return Needed(0); }
        }

        public float preferredWidth
        {
            get { return Needed(0); }
        }

        public float minHeight
        {
            get { return Needed(1); }
        }

        public float preferredHeight
        {
            get { return Needed(1); }
        }

        // Places a child at a distance from the left (axis 0) or top (axis 1) edge with a size, anchored to that edge.
        protected static void Place(RectTransform child, int axis, float pos, float size)
        {
            float anchor = axis == 0 ? 0f : 1f;
            float at = axis == 0 ? pos + size * child.pivotValue.x : -pos - size * (1f - child.pivotValue.y);
            if (child.anchorMin[axis] != anchor || child.anchorMax[axis] != anchor || child.sizeDelta[axis] != size || child.anchoredPosition[axis] != at)
            {
                child.SetInsetAndSizeFromParentEdge(axis == 0 ? RectTransform.Edge.Left : RectTransform.Edge.Top, pos, size);
            }
        }

        protected virtual void LateUpdate()
        {
            SetLayout();
        }
    }
}
